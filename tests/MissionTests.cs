using static Game;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	/// <summary>Missions are ridden a frame at a time looking a little further ahead, a pace at which the race is lost.</summary>
	static void Ride(Session s, float seconds)
	{
		for (int f = 0; f < Mathf.RoundToInt(seconds / Session.Frame); f++) Game.Ride(s, Session.Frame, null, 2.5f);
	}

	/// <summary>A returning player (seeded as save_all writes one) sets off from the tavern.</summary>
	static Session Play(int seed = 1) => Play(out string _, seed);

	static Session Play(out string prefs, int seed = 1)
	{
		prefs = Game.NewPrefs();
		var s = Returning(prefs, () => GameState.Player.checkpoint_zone = GameState.Player.current_zone = quavevan.cod(2), seed);
		Assert.True(s.Click("play"));
		s.Wait(1);
		return s;
	}

	/// <summary>Puts the mission next in levels' queue and moves on to it, as levels does when a mission ends.</summary>
	static T Next<T>(GameObject prefab) where T : Component
	{
		GameState.Levels.missions_order.Insert(1, prefab);
		GameState.Levels.next_mission(false);
		return UnityEngine.Object.FindObjectsOfType<T>().Single();
	}

	/// <summary>Presses the game's developer keys (player.temp_hotkeys): Tab drops a heart at the bike, Backspace ends the running mission's fight or timer.</summary>
	static void Hotkeys(Session s, params string[] keys)
	{
		GameState.Player.temp_hotkeys = true;
		foreach (string k in keys) s.Run("key " + k);
		GameState.Player.temp_hotkeys = false;
	}

	/// <summary>Whether the bomb arrow's throw (its yaw turned 90 degrees, as bomb_drop_place throws) points along the offset.</summary>
	static bool Aims(Transform arrow, Vector3 to)
	{
		float a = (arrow.eulerAngles.y + 90f) * Mathf.Deg2Rad;
		return (Mathf.Sin(a) * to.x + Mathf.Cos(a) * to.z) / new Vector2(to.x, to.z).magnitude > 0.97f;
	}

	/// <summary>One frame of bombing: rides for the next bomb place, and with a bomb in hand taps once the arrow is drawn out and points at the target.</summary>
	static void Bomb(Session s, System.Func<Vector3> target)
	{
		Transform arrow = GameState.Player.boom_arrow.transform;
		Transform h = GameState.Player.HeroBikeT;
		var spot = UnityEngine.Object.FindObjectsOfType<bomb_drop_place>().FirstOrDefault(b => b.transform.position.x > h.position.x);
		if (!GameState.Player.boom_arrow.activeSelf && !spot) Ride(s, Session.Frame);
		else if (!GameState.Player.boom_arrow.activeSelf) SteerTo(s, spot.transform.position.z, 0.3f);
		else if (arrow.GetChild(1).localPosition.x > 2.4f && Aims(arrow, target() - h.position)) s.Run("tap");
		else s.Frames(1);
	}

	/// <summary>Queues the train next and rides until levels has built it beside the road.</summary>
	static mt05_train Train(Session s)
	{
		GameState.Levels.missions_order.Insert(1, GameState.Levels.bosses_missions[1]);
		GameState.Levels.next_mission(false);
		for (int i = 0; i < 80 && !UnityEngine.Object.FindObjectsOfType<mt05_train>().Any(); i++) Ride(s, 0.25f);
		var train = UnityEngine.Object.FindObjectsOfType<mt05_train>().Single();
		for (int i = 0; i < 40 && train.Train.Count == 0; i++) Ride(s, 0.25f);
		return train;
	}

	static GameObject Mission()
	{
		return GameState.Levels._missions.transform.Cast<Transform>().Select(t => t.gameObject).Single(g => g.activeSelf);
	}

	[Fact]
	public void Route_lays_five_coins_along_the_road_ahead()
	{
		var s = Play();
		Next<mt01_route>(GameState.Levels.basic_missions[0]);
		Ride(s, 0.5f);
		Game.NoErrors();
		Assert.True(GameState.POOL._Coin.Count(c => c.gameObject.activeSelf) >= 5);
	}

	[Fact]
	public void Route_on_a_first_run_holds_the_rider_for_the_turn_lesson_then_moves_on_to_drifting()
	{
		var s = Play();
		GameState.Player.help.mt01_first = GameState.Player.help.mt01_drift = false;
		Next<mt01_route>(GameState.Levels.basic_missions[0]);
		s.Wait(1.5f);
		Assert.Contains("Tap to turn away from the water!", s.Texts());
		for (int i = 0; i < 3; i++) { s.Run("tap"); s.Wait(0.5f); }
		Ride(s, 2);
		Game.NoErrors();
		Assert.Contains("Great, you've got it!", s.Texts());
		Ride(s, 2);
		Assert.True(GameState.Player.help.mt01_drift);
		Assert.Contains("Hold your finger on the screen to drift!", s.Texts());
	}

	[Fact]
	public void Duel_opponent_beaten_by_bombs_gives_a_skull_a_checkpoint_and_the_next_mission()
	{
		var s = Play();
		var duel = Next<mt08_duel>(GameState.Levels.bosses_missions[0]);
		int skulls = quavevan.decod(GameState.Player.cur_stat.skulls);
		GameObject opponent = Opponent(s);
		Assert.Equal(opponent_skin_name(duel), opponent.name);
		Assert.NotNull(quavevan.bbike(opponent));
		for (int i = 0; i < 3 && !quavevan.bbike(opponent).GetComponent<bike>().crashed(); i++)
		{
			GameState.POOL.add_bomb(opponent.transform.position, false).GetComponent<bomb>().bang();
			s.Frames(1);
		}
		s.Wait(4f);
		Game.NoErrors();
		Assert.Equal(skulls + 1, quavevan.decod(GameState.Player.cur_stat.skulls));
		Assert.Equal(player._CPtype.middle, GameState.Player.check_checkpoint_type);
		Assert.False(duel.gameObject.activeSelf);
		Assert.NotNull(Mission().GetComponent<mt01_route>());
	}

	static string opponent_skin_name(mt08_duel duel) => duel.opponent_skin.name + "(Clone)";

	/// <summary>Rides on until the duel's opponent has joined the riders; returns him.</summary>
	static GameObject Opponent(Session s)
	{
		for (int i = 0; i < 20 && !GameState.Player.bikers.Any(b => b.AI && b.GO); i++) Ride(s, 0.5f);
		return GameState.Player.bikers.Last(b => b.AI && b.GO).GO;
	}

	[Fact]
	public void Duel_bomb_that_runs_out_just_ahead_of_the_opponent_takes_one_life()
	{
		var s = Play();
		var duel = Next<mt08_duel>(GameState.Levels.bosses_missions[0]);
		Transform opponent = Opponent(s).transform;
		int lives = F<int>(duel, "cur_life");
		// a dropped bomb on its last moment of life, half a unit ahead of the opponent
		bomb b = GameState.POOL.add_bomb(opponent.position + new Vector3(0.5f, 0, 0), false).GetComponent<bomb>();
		foreach (var (field, value) in new (string, object)[] { ("droped", true), ("life", 0.001f) })
			typeof(bomb).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(b, value);
		s.Frames(1);
		Game.NoErrors();
		Assert.Equal(lives - 1, F<int>(duel, "cur_life"));
	}

	[Fact]
	public void Duel_opponent_who_stops_riding_with_a_bomb_in_hand_drops_it_and_next_throws_a_new_one()
	{
		var s = Play();
		var duel = Next<mt08_duel>(GameState.Levels.bosses_missions[0]);
		for (int i = 0; i < 1200 && !(F<GameObject>(duel, "opponent_bomb") && F<float>(duel, "bomb_wait_phase") == 0 && F<float>(duel, "bomb_drop_phase") is > 0 and < 1); i++) Ride(s, Session.Frame);
		GameObject held = F<GameObject>(duel, "opponent_bomb");
		biker opponent = F<GameObject>(duel, "opponent").GetComponent<biker>();
		opponent.biker_do = biker._biker_do.stay;
		s.Frames(1);
		Assert.False(held.activeSelf);
		opponent.biker_do = biker._biker_do.ride_bike;
		int count = F<int>(duel, "cur_bomb_count");
		for (int i = 0; i < 600 && F<int>(duel, "cur_bomb_count") == count; i++) Ride(s, Session.Frame);
		Game.NoErrors();
		GameObject thrown = F<GameObject>(duel, "opponent_bomb");
		Assert.True(thrown.activeSelf && F<bool>(thrown.GetComponent<bomb>(), "droped"));
	}

	[Fact]
	public void Duel_on_the_open_river_throws_its_bomb_onto_the_water_in_the_riders_lane()
	{
		// Zone 2 part 1 is the river (levels.zone_queue): a checkpoint there starts the run on the water.
		var s = Game.StartAtCheckpoint(Game.NewPrefs(), 2, 1);
		Assert.True(s.Click("play"));
		s.Wait(1);
		Next<mt08_duel>(GameState.Levels.bosses_missions[0]);
		bomb thrown = null;
		for (int i = 0; i < 900 && !thrown; i++)
		{
			Ride(s, Session.Frame);
			thrown = GameState.POOL.bombs.FirstOrDefault(b => b.gameObject.activeSelf && b.BOMBtype == bomb._Btype.deployed && F<bool>(b, "droped"));
		}
		Game.NoErrors();
		Assert.Equal(levels.zones_types.river, GameState.Levels.cur_zone_type);
		Assert.NotNull(thrown);
		Vector3 to = F<Vector3>(thrown, "direct");
		// Read a frame after the throw: the opponent and the rider have ridden on by up to 0.2.
		Assert.InRange(to.x - GameState.Player.bikers.Last(b => b.AI && b.GO).GO.transform.position.x, -0.2f, 0.2f);
		Assert.Equal(0f, to.y, 3);
		Assert.InRange(to.z - GameState.Player.Hero.transform.position.z, -2.2f, 2.2f);
	}

	[Fact]
	public void Lava_counts_down_from_ten_plus_five_a_zone_as_minutes_and_seconds_and_passed_sets_the_checkpoint()
	{
		var s = Play(out string prefs);
		var lava = Next<mt07_lava>(GameState.Levels.bosses_missions[4]);
		for (int i = 0; i < 30 && !GameState.MenuUi.elements.indicators[1].gameObject.activeSelf; i++) Ride(s, 0.25f);
		Game.NoErrors();
		string shown = GameState.MenuUi.elements.indicators[1].GetComponent<UnityEngine.UI.Text>().text;
		Assert.Matches("^0:(20|19)$", shown);
		Assert.True(GameState.POOL.lava_mission_lavaGO.activeSelf);
		// Hearts take the road's walls; the lava's own key ends its timer.
		Hotkeys(s, "Tab", "Tab", "Tab", "Backspace");
		int score = quavevan.decod(GameState.Player.current_score);
		for (int i = 0; i < 40 && lava.gameObject.activeSelf; i++) Ride(s, 0.25f);
		s.Wait(1);
		Game.NoErrors();
		Assert.False(GameState.POOL.lava_mission_lavaGO.activeSelf);
		Assert.True(quavevan.decod(GameState.Player.current_score) >= score + 50);
		Assert.Equal("1", Game.Saved(prefs)["start_from_flight"]);
	}

	[Fact]
	public void Lava_that_creeps_up_to_the_rider_takes_a_heart_and_with_none_left_crashes_him()
	{
		var s = Play();
		var lava = Next<mt07_lava>(GameState.Levels.bosses_missions[4]);
		for (int i = 0; i < 30 && !GameState.MenuUi.elements.indicators[1].gameObject.activeSelf; i++) Ride(s, 0.25f);
		Hotkeys(s, "Tab");
		bike b = GameState.Player.HeroBikeT.GetComponent<bike>();
		lava.to_hero_depth = 0.99f; // the lava has crept up to the rider's wheel
		Ride(s, 0.5f);
		Game.NoErrors();
		Assert.Empty(GameState.Player.hero_lifes);
		Assert.False(b.crashed());
		Assert.True(lava.to_hero_depth < 1);
		Ride(s, 3f); // the heart's cooldown runs out
		Assert.False(b.crashed());
		lava.to_hero_depth = 0.99f;
		Ride(s, 0.5f);
		Game.NoErrors();
		Assert.True(b.crashed());
	}

	[Fact]
	public void Fugitives_skeletons_blown_up_give_skulls_save_the_fugitive_and_hand_on()
	{
		var s = Play();
		var fugitives = Next<mt02_save_the_fugitives>(GameState.Levels.basic_missions[1]);
		int skulls = quavevan.decod(GameState.Player.cur_stat.skulls);
		for (int i = 0; i < 40 && !GameState.POOL.skeleton.Any(k => k.gameObject.activeSelf); i++) Ride(s, 0.25f);
		var chasers = GameState.POOL.skeleton.Where(k => k.gameObject.activeSelf).ToList();
		Assert.Equal(5, chasers.Count);
		// The first in the line dies: the four living ones close up behind the fugitive.
		npc_scared fugitive = UnityEngine.Object.FindObjectsOfType<npc_scared>().Single(n => n.persecutors.Count == 5);
		GameState.POOL.crash_ene_point(fugitive.persecutors[0].transform.position, 0.5f);
		s.Wait(0.25f);
		Assert.All(fugitive.persecutors.Skip(1), k => Assert.InRange(Mathf.Abs(k.transform.position.x - fugitive.transform.position.x), 1.4f, 4.9f));
		int score = quavevan.decod(GameState.Player.current_score);
		foreach (npc_skeleton k in chasers) GameState.POOL.add_bang(k.transform.position, false, false);
		s.Wait(0.5f);
		Game.NoErrors();
		Assert.Equal(skulls + 5, quavevan.decod(GameState.Player.cur_stat.skulls));
		Assert.True(quavevan.decod(GameState.Player.current_score) > score);
		Hotkeys(s, "Tab", "Tab", "Tab");
		for (int i = 0; i < 120 && fugitives.gameObject.activeSelf; i++)
		{
			foreach (npc_skeleton k in GameState.POOL.skeleton.Where(k => k.gameObject.activeSelf)) GameState.POOL.add_bang(k.transform.position, false, false);
			Ride(s, 0.25f);
		}
		Game.NoErrors();
		Assert.False(fugitives.gameObject.activeSelf);
		Assert.Null(Mission().GetComponent<mt02_save_the_fugitives>());
	}

	[Fact]
	public void Trick_lays_its_zone_layout_with_a_bonus_on_its_last_rock_and_hands_on_once_its_pieces_are_queued()
	{
		var s = Play();
		var trick = Next<mt03_trick>(GameState.Levels.basic_missions[2]);
		for (int i = 0; i < 30 && trick.gameObject.activeSelf; i++) Ride(s, 0.25f);
		Game.NoErrors();
		Assert.False(trick.gameObject.activeSelf);
		Assert.Contains(trick.trick_type, new[] { mt03_trick._trick_type.tramplins_03, mt03_trick._trick_type.tramplins_02, mt03_trick._trick_type.bridge_01 }); // zone 2's
		Transform last = GameState.POOL.Rocks.Where(r => r.gameObject.activeSelf).OrderBy(r => r.position.x).Last();
		var boxes = new[] { GameState.POOL.airbox.life, GameState.POOL.airbox.shield, GameState.POOL.airbox.weapon, GameState.POOL.airbox.megabomb };
		var bonus = GameState.POOL._Coin.Select(c => c.transform).Concat(boxes.Select(b => b.transform)).Where(t => t.gameObject.activeSelf && t.position.y > 1).ToList();
		Assert.Contains(bonus, t => Mathf.Abs(t.position.x - last.position.x) <= 1.1f && Mathf.Abs(t.position.y - 0.05f - last.localScale.y) < 0.5f);
	}

	/// <summary>A returning player set to race (as the shop's race button leaves one) rides off the start line.</summary>
	static Session Race(string prefs, out mt04_race race)
	{
		var s = Returning(prefs, () => GameState.Levels.start_from_race = true);
		Assert.True(s.Click("play"));
		for (int i = 0; i < 20 && !UnityEngine.Object.FindObjectsOfType<mt04_race>().Any(); i++) Ride(s, 0.5f);
		race = UnityEngine.Object.FindObjectsOfType<mt04_race>().Single();
		Ride(s, 4);
		return s;
	}

	[Fact]
	public void Race_starts_after_the_countdown_and_a_loss_restarts_it_for_an_ad()
	{
		string prefs = Game.NewPrefs();
		var s = Race(prefs, out mt04_race race);
		Game.NoErrors();
		Assert.False(GameState.Levels.start_from_race);
		Assert.NotNull(race.opponent);
		for (int i = 0; i < 40 && !GameState.MenuUi.elements.race_restart4ad[0].gameObject.activeSelf; i++) Ride(s, 0.5f);
		Assert.True(race.opp_bike_S.transform.position.x > GameState.Player.HeroBikeT.position.x - 3);
		Assert.Equal("0", Game.Saved(prefs)["start_from_race"]);
		s.Wait(1);
		Assert.True(s.Click("restart_race4ad"));
		s.Wait(2);
		Assert.Equal("1", Game.Saved(prefs)["start_from_race"]);
		Assert.True(s.Click("play"));
		for (int i = 0; i < 20 && !UnityEngine.Object.FindObjectsOfType<mt04_race>().Any(); i++) Ride(s, 0.5f);
		Game.NoErrors();
		Assert.NotSame(race, UnityEngine.Object.FindObjectsOfType<mt04_race>().Single());
	}

	[Fact]
	public void Race_won_when_the_opponent_crashed_saves_start_from_new_npc_and_the_tavern_opens_the_shop()
	{
		string prefs = Game.NewPrefs();
		var s = Race(prefs, out mt04_race race);
		race.opp_bike_S.crash(race.opp_bike_S.bike_velocity);
		for (int i = 0; i < 40 && GameState.Player.controlable; i++) Ride(s, 0.5f);
		Game.NoErrors();
		Assert.True(GameState.POOL.mt_tribune.supporters_glad);
		Assert.Equal("1", Game.Saved(prefs)["start_from_new_npc"]);
		Assert.False(GameState.MenuUi.elements.race_restart4ad[0].gameObject.activeSelf);
		s.Wait(2);
		Assert.True(s.Click("take_crown0"));
		s.Wait(1);
		Game.NoErrors();
		Assert.Contains("A new rider is unlocked!", s.Texts());
		Assert.Contains("shop_close", s.Buttons());
	}

	[Fact]
	public void General_walks_up_behind_the_rider_and_beaten_drops_a_crown()
	{
		var s = Play(out string prefs);
		Next<mt09_general_skeleton>(GameState.Levels.bosses_missions[2]);
		for (int i = 0; i < 40 && !GameState.POOL.general.gameObject.activeSelf; i++) Ride(s, 0.25f);
		Ride(s, 3);
		Game.NoErrors();
		Assert.True(GameState.POOL.general.gameObject.activeSelf);
		Assert.True(GameState.POOL.general.transform.position.x < GameState.Player.HeroBikeT.position.x);
		// The general's own developer key takes his last life, as the last bomb on his feet does.
		Hotkeys(s, "Backspace");
		for (int i = 0; i < 20 && !s.Click("take_crown0"); i++) Ride(s, 0.5f);
		Assert.Equal(quavevan.cod(1).ToString(), Game.Saved(prefs)["crown_count"]);
		s.Wait(3);
		Game.NoErrors();
		Assert.False(GameState.POOL.general.gameObject.activeSelf);
		Assert.Contains("crowns_close", s.Buttons());
	}

	[Fact]
	public void General_after_a_turn_is_set_up_after_the_turn_and_stays_on()
	{
		var s = Play();
		GameState.Levels.missions_order.Insert(1, GameState.Levels.bosses_missions[2]);
		Next<mt_turn>(GameState.Levels.turn_missions[0]);
		float angle = GameState.cam_root_s.camera_ang;
		for (int i = 0; i < 60 && angle == GameState.cam_root_s.camera_ang; i++) Ride(s, 0.25f);
		Ride(s, 3);
		Game.NoErrors();
		Assert.NotNull(Mission().GetComponent<mt09_general_skeleton>());
		Assert.True(GameState.POOL.general.gameObject.activeSelf);
	}

	[Fact]
	public void Train_built_for_the_zone_runs_beside_the_rider_and_its_cabin_bombed_to_zero_explodes_and_hands_on()
	{
		var s = Play(6); // a train met after a turn
		var train = Train(s);
		Ride(s, 3);
		Game.NoErrors();
		Assert.NotEmpty(train.Train);
		Transform cabin = train.Train[0].transform.GetChild(5);
		Assert.Equal("part_cabin(Clone)", cabin.name);
		Assert.Equal("covsh", cabin.GetChild(11).name);
		GameState.POOL.add_train_bullet_holes(cabin.position); // the holes that the cabin's shots leave
		Game.NoErrors();
		// The cabin drops bombs ahead of a rider who passes it; each is thrown back at the cabin when the arrow points at it.
		int score = quavevan.decod(GameState.Player.current_score);
		Hotkeys(s, "Tab", "Tab", "Tab"); // hearts take the cabin's fire
		for (int i = 0; i < 2400 && train.gameObject.activeSelf; i++) Bomb(s, () => train.Train[0].transform.position);
		Game.NoErrors();
		Assert.True(quavevan.decod(GameState.Player.current_score) > score);
		Assert.Equal(player._CPtype.flight, GameState.Player.check_checkpoint_type);
		Assert.False(train.gameObject.activeSelf);
		Assert.Null(Mission().GetComponent<mt05_train>());
	}

	[Fact]
	public void Train_tower_guard_throws_at_the_rider_and_a_gas_car_bombed_sets_off_the_next_and_knocks_out_the_tower()
	{
		var s = Play(198);
		GameState.Player.crown_count = quavevan.cod(3); // three crowns: the level 4 train, with gas cars
		var train = Train(s);
		Transform[] parts = train.Train.Select(t => t.transform.GetChild(5)).ToArray();
		Assert.Equal("part_cabin part_gaz part_gaz part_tower part_prison", string.Join(" ", parts.Select(p => p.name.Replace("(Clone)", ""))));
		Transform tank = parts[2].GetChild(1), next = parts[1].GetChild(1);
		GameObject guard = parts[3].GetComponent<mt05_tower>().tower;
		Hotkeys(s, "Tab", "Tab", "Tab");
		int score = quavevan.decod(GameState.Player.current_score);
		bool thrown = false;
		// The guard throws at the road ahead of the rider, then leaves a bomb there: the rider takes it and throws it into the gas car ahead of the tower.
		for (int i = 0; i < 3600 && tank.gameObject.activeSelf; i++)
		{
			Transform h = GameState.Player.HeroBikeT;
			thrown |= GameState.POOL.bombs.Any(b => b.gameObject.activeSelf && b.BOMBtype == bomb._Btype.deployed && b.transform.position.x > h.position.x + 1);
			Bomb(s, () => tank.position);
		}
		s.Frames(2);
		Game.NoErrors();
		Assert.True(thrown);
		Assert.False(tank.gameObject.activeSelf);
		Assert.False(guard.activeSelf);
		Assert.Equal(score + 1 + 2, quavevan.decod(GameState.Player.current_score)); // bang_train_gaz, bang_train_tower
		// The next gas car's fuse starts half burnt: its first two fire stages show at once, and it blows a second later.
		Assert.True(next.GetChild(1).gameObject.activeSelf && next.GetChild(2).gameObject.activeSelf);
		Assert.False(next.GetChild(3).gameObject.activeSelf);
		s.Wait(1.5f);
		Game.NoErrors();
		Assert.False(next.gameObject.activeSelf);
		Assert.Equal(score + 4, quavevan.decod(GameState.Player.current_score));
	}

	[Fact]
	public void Train_hostages_leap_at_the_rider_beside_their_car_and_the_one_caught_scores_while_the_other_falls()
	{
		var s = Play(29); // a train met side-on, without a turn before it
		var train = Train(s);
		Transform car = train.Train.Select(b => b.transform.GetChild(5)).Single(c => c.name == "part_prison(Clone)");
		Transform[] hostages = { car.GetChild(2), car.GetChild(3) };
		int score = quavevan.decod(GameState.Player.current_score), good = quavevan.decod(GameState.Player.cur_stat.good);
		var said = new System.Collections.Generic.HashSet<string>();
		Transform target = null;
		// The rider keeps beside the car, clear of it; once they leap he steers under the nearest one and lets the other go.
		for (int i = 0; i < 900 && hostages.Any(h => h); i++)
		{
			Transform bike = GameState.Player.HeroBikeT;
			if (ReferenceEquals(target, null)) target = hostages.Where(h => h && (h.position - car.position).magnitude > 3).OrderBy(h => Mathf.Abs(h.position.z - bike.position.z)).FirstOrDefault();
			if (target) SteerTo(s, target.position.z, 0.1f);
			else if (ReferenceEquals(target, null) && car.position.x < bike.position.x + 12) SteerTo(s, car.position.z - Mathf.Sign(car.position.z) * 3.5f, 0.3f);
			else Ride(s, Session.Frame);
			said.UnionWith(s.Texts());
		}
		Game.NoErrors();
		Assert.Contains("Catch the girls!", said);
		Assert.Contains("Got her! Well done!", said);
		Assert.Equal(score + 5, quavevan.decod(GameState.Player.current_score));
		Assert.Equal(good + 1, quavevan.decod(GameState.Player.cur_stat.good));
		// The one left alone lands beside the rider, crash-falls and is gone.
		Assert.Contains("No! Don't hurt the girls!", said);
		Assert.True(hostages.All(h => !h));
	}

	[Fact]
	public void Bonus_walls_smashed_while_fire_boosted_win_the_bonus()
	{
		var s = Play();
		var bonus = Next<mt06_bonus>(GameState.Levels.basic_missions[3]);
		int stars = quavevan.decod(GameState.Player.cur_stat.stars);
		// The rider steers into the first of the three crates the bonus lays, then into each wall ahead.
		air_box_2 crate = GameState.POOL._airbox_bonus[0];
		for (int i = 0; i < 900 && !F<bool>(crate, "content_null"); i++)
			if (crate.gameObject.activeSelf) SteerTo(s, crate.transform.position.z, 0.2f); else Ride(s, Session.Frame);
		s.Frames(30);
		Assert.True(GameState.POOL.fire_speedUP.gameObject.activeSelf);
		for (int i = 0; i < 1200 && bonus.gameObject.activeSelf; i++)
		{
			Transform h = GameState.Player.HeroBikeT;
			Transform wall = GameState.POOL.walls.Where(w => w.gameObject.activeInHierarchy && w.position.x > h.position.x + 1.5f).OrderBy(w => w.position.x).FirstOrDefault();
			if (wall) SteerTo(s, wall.position.z, 0.2f); else Ride(s, Session.Frame);
		}
		Game.NoErrors();
		Assert.Contains("You're a true master!", s.Texts());
		Assert.Equal(stars + 1, quavevan.decod(GameState.Player.cur_stat.stars));
		Assert.False(bonus.gameObject.activeSelf);
		Assert.Null(Mission().GetComponent<mt06_bonus>());
	}
}
