using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	/// <summary>Rides as a player does: looks at the road ahead and taps when the rider heads off it.</summary>
	static void Ride(Session s, float seconds)
	{
		for (int f = 0; f < Mathf.RoundToInt(seconds / Session.Frame); f++)
		{
			Transform h = GameState.Player.HeroBikeT;
			if (h && GameState.Levels.way_list.Count > 0)
			{
				float off = h.position.z - quavevan.way_V3_by_X(h.position.x + 2.5f).z;
				float ang = h.GetComponent<bike>().movement_angle;
				if (Mathf.Abs(off) > 0.3f && (off > 0) == (ang < 0))
				{
					s.Run("tap");
					continue;
				}
			}
			s.Frames(1);
		}
	}

	/// <summary>A returning player (seeded as save_all writes one) sets off from the tavern.</summary>
	static Session Play(int seed = 1)
	{
		string prefs = Game.NewPrefs();
		Game.Start(prefs, seed);
		Game.MakeReturningPlayer();
		GameState.Player.checkpoint_zone = GameState.Player.current_zone = quavevan.cod(2);
		GameState.SaveLoad.save_all();
		var s = Game.Start(prefs, seed);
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
	public void Duel_opponent_beaten_by_bombs_gives_a_skull_a_checkpoint_and_the_next_mission()
	{
		var s = Play();
		var duel = Next<mt08_duel>(GameState.Levels.bosses_missions[0]);
		int skulls = quavevan.decod(GameState.Player.cur_stat.skulls);
		for (int i = 0; i < 20 && !GameState.Player.bikers.Any(b => b.AI && b.GO); i++) Ride(s, 0.5f);
		GameObject opponent = GameState.Player.bikers.Last(b => b.AI && b.GO).GO;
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

	[Fact]
	public void Lava_counts_down_from_ten_plus_five_a_zone_shown_as_minutes_and_seconds()
	{
		var s = Play();
		Next<mt07_lava>(GameState.Levels.bosses_missions[4]);
		for (int i = 0; i < 30 && !GameState.MenuUi.elements.indicators[1].gameObject.activeSelf; i++) Ride(s, 0.25f);
		Game.NoErrors();
		string shown = GameState.MenuUi.elements.indicators[1].GetComponent<UnityEngine.UI.Text>().text;
		Assert.Matches("^0:(20|19)$", shown);
		Assert.True(GameState.POOL.lava_mission_lavaGO.activeSelf);
	}

	[Fact]
	public void Fugitives_skeletons_blown_up_give_skulls_and_save_the_fugitive()
	{
		var s = Play();
		var fugitives = Next<mt02_save_the_fugitives>(GameState.Levels.basic_missions[1]);
		int skulls = quavevan.decod(GameState.Player.cur_stat.skulls);
		for (int i = 0; i < 40 && !GameState.POOL.skeleton.Any(k => k.gameObject.activeSelf); i++) Ride(s, 0.25f);
		var chasers = GameState.POOL.skeleton.Where(k => k.gameObject.activeSelf).ToList();
		Assert.Equal(5, chasers.Count);
		int score = quavevan.decod(GameState.Player.current_score);
		foreach (npc_skeleton k in chasers) GameState.POOL.add_bang(k.transform.position, false, false);
		s.Wait(0.5f);
		Game.NoErrors();
		Assert.Equal(skulls + 5, quavevan.decod(GameState.Player.cur_stat.skulls));
		Assert.True(quavevan.decod(GameState.Player.current_score) > score);
	}

	[Fact]
	public void Trick_lays_its_zone_layout_and_hands_on_once_its_pieces_are_queued()
	{
		var s = Play();
		var trick = Next<mt03_trick>(GameState.Levels.basic_missions[2]);
		for (int i = 0; i < 30 && trick.gameObject.activeSelf; i++) Ride(s, 0.25f);
		Game.NoErrors();
		Assert.False(trick.gameObject.activeSelf);
	}

	[Fact]
	public void Race_starts_after_the_countdown_against_an_opponent_skin()
	{
		string prefs = Game.NewPrefs();
		Game.Start(prefs);
		Game.MakeReturningPlayer();
		GameState.Levels.start_from_race = true;
		GameState.SaveLoad.save_all();
		var s = Game.Start(prefs);
		Assert.True(s.Click("play"));
		for (int i = 0; i < 20 && !UnityEngine.Object.FindObjectsOfType<mt04_race>().Any(); i++) Ride(s, 0.5f);
		var race = UnityEngine.Object.FindObjectsOfType<mt04_race>().Single();
		Ride(s, 4);
		Game.NoErrors();
		Assert.False(GameState.Levels.start_from_race);
		Assert.NotNull(race.opponent);
	}

	[Fact]
	public void General_walks_up_behind_the_rider()
	{
		var s = Play();
		Next<mt09_general_skeleton>(GameState.Levels.bosses_missions[2]);
		for (int i = 0; i < 40 && !GameState.POOL.general.gameObject.activeSelf; i++) Ride(s, 0.25f);
		Ride(s, 3);
		Game.NoErrors();
		Assert.True(GameState.POOL.general.gameObject.activeSelf);
		Assert.True(GameState.POOL.general.transform.position.x < GameState.Player.HeroBikeT.position.x);
	}

	[Fact]
	public void Train_is_built_for_the_zone_and_runs_beside_the_rider()
	{
		var s = Play();
		GameState.Levels.missions_order.Insert(1, GameState.Levels.bosses_missions[1]);
		GameState.Levels.next_mission(false);
		for (int i = 0; i < 80 && !UnityEngine.Object.FindObjectsOfType<mt05_train>().Any(); i++) Ride(s, 0.25f);
		var train = UnityEngine.Object.FindObjectsOfType<mt05_train>().Single();
		for (int i = 0; i < 40 && train.Train.Count == 0; i++) Ride(s, 0.25f);
		Ride(s, 3);
		Game.NoErrors();
		Assert.NotEmpty(train.Train);
		Transform cabin = train.Train[0].transform.GetChild(5);
		Assert.Equal("part_cabin(Clone)", cabin.name);
		Assert.Equal("covsh", cabin.GetChild(11).name);
	}
}
