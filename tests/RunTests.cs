/*
 * Drives whole runs through a Session built from fresh saved prefs. SetOff or a click on play
 * starts the run, Ride advances it, and the pool's spawn calls put skulls, crates, walls,
 * obstacles and meteors on the road's line ahead of the hero. Ahead works from the hero's current
 * x, so each placement is computed just before the ride that should reach it. Checks read
 * GameState, reach private fields through F and decode scores with quavevan.decod, since the
 * player keeps them encoded. Between hits, several tests wait until god_culldown runs out so the
 * next hit is not absorbed by the bike's grace time.
 */
using static Game;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A run: set off, steer, score, pickups, turns, hazards and lives, death, the first-run tutorial.</summary>
public class RunTests
{
	/// <summary>
	/// Read afresh on every use, so it gives the mission that is active when the assertion runs,
	/// not the one from the start of the test.
	/// </summary>
	static GameObject Mission => F<GameObject>(GameState.Levels, "current_mission");

	/// <summary>
	/// Looked up from the hero's transform on every use rather than cached, so it follows whatever
	/// bike the hero rides at that moment.
	/// </summary>
	static bike Bike => GameState.Player.HeroBikeT.GetComponent<bike>();

	/// <summary>Puts a thing on the road's line 3 units ahead (through the game's own pool call) and rides into it.</summary>
	static void RideInto(Session s, Action<Vector3> place)
	{
		// The point is fixed before anything is spawned, so the thing is placed and the ride is
		// aimed at the same spot.
		Vector3 at = Ahead(3);
		place(at);
		// One second of riding with the placed point as its target; the callers' checks expect the
		// hit to have happened by the end of it.
		Ride(s, 1, at);
	}

	/// <summary>The point of the road's line d units ahead of the hero, where Ride takes it.</summary>
	static Vector3 Ahead(float d)
	{
		// Only x is chosen here; y and z come from the road's line at that x, not from the hero's
		// lane. With the hero at x = 40, Ahead(3) is the road's point at x = 43.
		return quavevan.way_V3_by_X(GameState.Player.HeroBikeT.position.x + d);
	}

	/// <summary>Sets off from the main menu and rides the first seconds of the route.</summary>
	static Session SetOff(string prefs, float seconds = 3)
	{
		var s = Returning(prefs);
		s.Click("play");
		Ride(s, seconds);
		return s;
	}

	[Fact]
	public void Play_sets_off_the_missions_start_the_ground_streams_in_and_the_camera_follows()
	{
		// A returning player is used, so no first-start tutorial comes before the menu.
		var s = Returning(Game.NewPrefs());
		s.Click("play");
		Ride(s, 6);
		Game.NoErrors();
		player p = GameState.Player;
		Assert.Null(Mission.GetComponent<mt00_tavern>());
		Assert.True(p.controlable);
		Assert.True(p.HeroBikeT.position.x > 20, "hero at " + p.HeroBikeT.position);
		Assert.False(Bike.crashed());
		// The ground has to be built more than 10 units past the hero, which shows it streams
		// ahead of the rider rather than ending behind him.
		Assert.True(F<float>(GameState.Levels, "ground_build_x") > p.HeroBikeT.position.x + 10, "built to " + F<float>(GameState.Levels, "ground_build_x"));
		// Only x is compared: the camera may sit off to the side or above, but it has to keep
		// within 6 units along the route.
		Assert.True(Mathf.Abs(GameState.cam_root.transform.position.x - p.HeroBikeT.position.x) < 6, "camera at " + GameState.cam_root.transform.position);
		Assert.Contains("pause", s.Buttons());
	}

	[Fact]
	public void A_tap_swaps_the_lane_angle_holding_drifts_and_the_bike_keeps_to_the_ground()
	{
		var s = SetOff(Game.NewPrefs());
		float angle = Bike.movement_angle;
		// A tap negates the lane angle, so two taps bring it back to where it started.
		s.Run("tap");
		Assert.Equal(-angle, Bike.movement_angle);
		s.Run("tap");
		Assert.Equal(angle, Bike.movement_angle);
		// Half a second of holding has to lift drift_hold above 0.75.
		s.Run("hold 0.5");
		Assert.True(F<float>(Bike, "drift_hold") > 0.75f, "drift_hold " + F<float>(Bike, "drift_hold"));
		Ride(s, 2);
		Game.NoErrors();
		Assert.False(Bike.crashed());
		// The bike's height has to stay at 0 to two decimal places after the taps and the drift.
		Assert.Equal(0, GameState.Player.HeroBikeT.position.y, 2);
	}

	[Fact]
	public void Steering_by_the_screens_road_line_alone_keeps_the_rider_out_of_the_water()
	{
		var s = Returning(Game.NewPrefs());
		s.Click("play");
		// 300 steps of one tap or a wait of about 1/60 s each, roughly five seconds of riding,
		// with no other input.
		for (int f = 0; f < 300; f++)
		{
			// "road 1.2 left at 3 ahead | heading right | ...": tap when the road's middle lies on the other side.
			string[] w = s.Screen().Split('\n').Single(l => l.StartsWith("road ")).Split(' ');
			// Split on spaces, "road 1.2 left at 3 ahead | heading right" gives w[1] = "1.2", w[2]
			// = "left" and w[8] = "right". Here 1.2 > 0.3 and left differs from right, so the step
			// taps; an offset of 0.3 or less only waits. The invariant culture keeps "1.2" parsing
			// the same in every locale.
			s.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture) > 0.3f && w[2] != w[8] ? "tap" : "wait 0.0167");
		}
		Assert.False(Bike.crashed());
	}

	[Fact]
	public void Skulls_hit_on_the_way_add_points_that_the_HUD_shows_decoded()
	{
		var s = SetOff(Game.NewPrefs());
		int before = quavevan.decod(GameState.Player.current_score);
		RideInto(s, at => GameState.POOL.add_coin(at, true));
		Game.NoErrors();
		int score = quavevan.decod(GameState.Player.current_score);
		// One skull placed on the way adds exactly 30 points.
		Assert.Equal(before + 30, score);
		// The HUD has to show the decoded number, not the stored encoded one.
		Assert.Contains(score.ToString(), s.Texts());
	}

	[Fact]
	public void A_life_crate_on_the_way_gives_a_heart_and_a_wall_then_costs_it_without_a_crash()
	{
		var s = SetOff(Game.NewPrefs());
		RideInto(s, at => GameState.POOL.get_airbox(GameState.POOL.airbox.life, at, true));
		// The life crate has to leave exactly one heart.
		Assert.Single(GameState.Player.hero_lifes);
		RideInto(s, at => GameState.POOL.add_wall(at));
		Game.NoErrors();
		Assert.Empty(GameState.Player.hero_lifes);
		Assert.False(Bike.crashed());
		// A positive god_culldown after the wall shows the heart bought a grace period instead of
		// a crash.
		Assert.True(F<float>(Bike, "god_culldown") > 0);
	}

	[Fact]
	public void A_crash_without_hearts_opens_the_dead_screen_which_adds_the_score_to_the_total_and_goes_back_to_the_tavern()
	{
		string prefs = Game.NewPrefs();
		var s = SetOff(prefs);
		RideInto(s, at => GameState.POOL.add_coin(at, true));
		int score = quavevan.decod(GameState.Player.current_score);
		// A positive score matters: with fresh prefs the best is 0, and only a run above 3/4 of
		// the best brings the extra-life offer checked below.
		Assert.True(score > 0);
		RideInto(s, at => GameState.POOL.add_wall(at));
		Assert.True(Bike.crashed());
		// Gives the crash time to turn into the extra-life offer.
		s.Wait(2);
		// A run above 3/4 of the best offers a heart for a video first; declining it opens the dead screen.
		Assert.Equal(new[] { "extra_life", "no_extra_life" }, s.Buttons().OrderBy(b => b));
		Assert.True(s.Click("no_extra_life"));
		Assert.True(GameState.MenuUi.elements.dead[1].status, s.Screen());
		Assert.Contains("Game over", s.Texts());
		// Lets the dead screen's counter finish adding the run to the total.
		s.Wait(3);
		Assert.Equal(score, quavevan.decod(GameState.Player.total_score));
		// With fresh prefs this is the first score, so the dead screen marks it as a new best.
		Assert.Contains("+" + score + " NEW BEST!", s.Texts()); // the counter counts up what the run added
		var saved = Game.Saved(prefs);
		// Saved keys hold the ToString of the player's fields, so they are compared in their
		// encoded form.
		Assert.Equal(GameState.Player.total_score.ToString(), saved["total_score"]);
		Assert.Equal(GameState.Player.checkpoint_zone.ToString(), saved["checkpoint_zone"]);
		Assert.True(s.Click("continue_after_death"));
		s.Wait(2);
		Game.NoErrors();
		Assert.NotNull(Mission.GetComponent<mt00_tavern>());
		// After continuing, the rider is back in the tavern with the current zone part set back to
		// the checkpoint part.
		Assert.Equal(GameState.Player.checkpoint_zone_part, GameState.Player.current_zone_part);
		Assert.Contains("play", s.Buttons());
	}

	/// <summary>Sends a meteor down on the road's line where the hero will be 1 s on, when it strikes (its first second left).</summary>
	static Vector3 MeteorAhead(Session s)
	{
		float x = GameState.Player.HeroBikeT.position.x;
		// Six frames are ridden only to measure how far the hero moves in them.
		s.Frames(6);
		// Distance over time gives the speed in units per second, which is also how far the hero
		// gets in one second. If the hero moves 1.2 units in 6 frames of 1/60 s, that is 1.2 / 0.1
		// = 12, so the meteor is sent down 12 units ahead.
		GameState.POOL.add_meteor(Ahead((GameState.Player.HeroBikeT.position.x - x) / (6 * Session.Frame)));
		// The landing point is returned so the caller can aim the ride at it.
		return MeteorLanding();
	}

	/// <summary>Where the meteor last sent down will be when it strikes (1 s on, as it falls with its spread).</summary>
	static Vector3 MeteorLanding()
	{
		ParticleSystem ps = GameState.POOL.meteors;
		var parts = new ParticleSystem.Particle[ps.particleCount];
		ps.GetParticles(parts);
		// Reads the last particle in the system's buffer as the meteor just sent down.
		ParticleSystem.Particle m = parts[parts.Length - 1];
		// Position plus one second of velocity is a straight-line estimate of where the meteor
		// will be one second on.
		return m.position + m.velocity;
	}

	[Fact]
	public void The_desert_sand_bucket_ridden_into_flies_off_the_bike_harmlessly()
	{
		var s = SetOff(Game.NewPrefs());
		// only the castle it may land as is a hazard
		GameState.Levels.switch_zone_type(levels.zones_types.desert);
		Vector3 at = Ahead(4);
		GameState.POOL.add_obstacle(at);
		// Picks the one active bucket within 0.01 of the placed point; Single fails if none is
		// found or more than one matches.
		obst_basket bucket = UnityEngine.Object.FindObjectsOfType<obst_basket>().Single(b => b.gameObject.activeSelf && (b.transform.position - at).magnitude < 0.01f);
		bool flew = false;
		// About one second in single frames, each aimed at the bucket.
		for (int i = 0; i < 60; i++)
		{
			Ride(s, Session.Frame, at);
			// Or-ed every frame, so one frame with hit above 0.5 is enough even if the value
			// changes afterwards.
			flew |= F<float>(bucket, "hit") > 0.5f;
		}
		Assert.True(flew);
		Assert.False(Bike.crashed());
		Game.NoErrors();
	}

	[Fact]
	public void Each_zones_obstacle_but_the_sand_bucket_and_a_meteor_cost_a_heart_and_without_one_the_bike_crashes()
	{
		var s = SetOff(Game.NewPrefs());
		foreach (levels.zones_types zone in new[] { levels.zones_types.forest, levels.zones_types.ice, levels.zones_types.hell })
		{
			GameState.Levels.switch_zone_type(zone);
			// Placed at the hero's own position, so the heart is picked up at once and is ready to
			// be spent on the obstacle.
			GameState.POOL.add_life(GameState.Player.HeroBikeT.position);
			GameState.POOL.add_obstacle(Ahead(4));
			Ride(s, 1.5f);
			Game.NoErrors();
			// The message gives the zone, the grace time and the hero's position to tell a missed
			// obstacle from a heart that was kept.
			Assert.True(GameState.Player.hero_lifes.Count == 0, zone + " left the heart; god " + F<float>(Bike, "god_culldown") + " at " + GameState.Player.HeroBikeT.position);
			Assert.False(Bike.crashed(), zone + " crashed");
			// Waits up to 10 × 0.5 s = 5 s for the grace time to end, so the next zone's obstacle
			// meets a bike that can be hurt.
			for (int i = 0; i < 10 && F<float>(Bike, "god_culldown") > 0; i++) Ride(s, 0.5f);
		}
		GameState.POOL.add_life(GameState.Player.HeroBikeT.position);
		// The first meteor is met with a heart in hand, so it has to cost the heart but not crash
		// the bike.
		Ride(s, 2, MeteorAhead(s));
		Assert.Empty(GameState.Player.hero_lifes);
		Assert.False(Bike.crashed());
		for (int i = 0; i < 10 && F<float>(Bike, "god_culldown") > 0; i++) Ride(s, 0.5f);
		// The second meteor is met with no heart and outside the grace time, so it has to crash
		// the bike.
		Ride(s, 2, MeteorAhead(s));
		Game.NoErrors();
		Assert.True(Bike.crashed());
	}

	[Fact]
	public void A_crash_with_a_heart_opens_the_life_screen_and_a_tap_on_the_heart_rides_on()
	{
		var s = SetOff(Game.NewPrefs());
		GameState.POOL.add_life(GameState.Player.HeroBikeT.position);
		// Nobody steers during these 3 s, so the bike crashes while it still holds the heart.
		s.Wait(3);
		Assert.True(Bike.crashed());
		Assert.True(GameState.MenuUi.elements.life[0].status);
		// The life screen stops time entirely until the player answers it.
		Assert.Equal(0, Time.timeScale);
		// The tap spends the heart and lets the run go on.
		s.Run("tap");
		Ride(s, 3);
		Game.NoErrors();
		Assert.Empty(GameState.Player.hero_lifes);
		Assert.False(Bike.crashed());
		Assert.False(GameState.MenuUi.elements.life[0].status);
		Assert.Contains("pause", s.Buttons());
	}

	[Fact]
	public void A_shield_crate_keeps_the_hero_alive_through_a_wall_and_runs_out()
	{
		var s = SetOff(Game.NewPrefs());
		RideInto(s, at => GameState.POOL.get_airbox(GameState.POOL.airbox.shield, at, true));
		// Taking the shield crate has to turn the hero's shield object on.
		Assert.True(GameState.Player.Hero_shield.activeSelf);
		RideInto(s, at => GameState.POOL.add_wall(at));
		Assert.False(Bike.crashed());
		// Polls every half second for at most 40 × 0.5 s = 20 s until the shield turns off.
		for (int i = 0; i < 40 && GameState.Player.Hero_shield.activeSelf; i++) Ride(s, 0.5f);
		Game.NoErrors();
		Assert.False(Bike.crashed());
		// The message gives the shield's remaining time and the grace time if the shield is still
		// on.
		Assert.False(GameState.Player.Hero_shield.activeSelf, "shield " + F<float>(GameState.Player, "Hero_shield_active") + " god " + F<float>(Bike, "god_culldown"));
	}

	[Fact]
	public void Crates_of_each_kind_and_a_speed_pad_ridden_through_give_what_they_hold()
	{
		var s = SetOff(Game.NewPrefs());
		player p = GameState.Player;
		pool._airbox box = GameState.POOL.airbox;
		// Six crate kinds, each ridden into in turn; content_null becomes true once a crate's
		// content has been taken.
		foreach (air_box_2 crate in new[] { box.life, box.weapon, box.xxl, box.megabomb, box.miss_point, box.fireball })
		{
			RideInto(s, at => GameState.POOL.get_airbox(crate, at, true));
			// On failure the message adds the crate and hero positions, the crash state and any
			// errors logged so far.
			Assert.True(F<bool>(crate, "content_null"), crate.content + " not taken: crate " + crate.transform.position + " hero " + p.HeroBikeT.position + " crashed " + Bike.crashed() + string.Join("\n", Runtime.Errors));
		}
		Assert.Single(p.hero_lifes);
		Assert.True(F<biker>(p, "Hero_biker").enable_gun);
		Assert.True(F<float>(GameState.Levels, "xxl_head_timer") > 0);
		Assert.True(p.upgrades.cur_megabomb);
		Assert.True(GameState.POOL.miss_point.gameObject.activeSelf);
		Assert.True(GameState.POOL.fire_speedUP.gameObject.activeSelf);
		// Gives the crates' effects six seconds before the speed pad is placed.
		Ride(s, 6);
		// With the gun drawn, the duel ahead shows its first shot place in slow motion: ride on until the pad is passed.
		Vector3 pad_at = Ahead(3);
		GameState.POOL.add_short_boost(pad_at, false);
		// At most 6 × 0.5 s = 3 s, stopping as soon as the hero is more than a unit past the pad.
		for (int i = 0; i < 6 && GameState.Player.HeroBikeT.position.x < pad_at.x + 1; i++) Ride(s, 0.5f, pad_at);
		Game.NoErrors();
		// Passes if any speed pad has recorded this bike as the last one to cross it.
		Assert.Contains(GameState.POOL.short_boost, pad => F<GameObject>(pad, "last_bike") == Bike.gameObject);
		Assert.False(Bike.crashed());
	}

	[Fact]
	public void A_turn_mission_turns_the_world_and_the_camera_and_moves_on_to_the_next_mission()
	{
		// Only one second is ridden before the order is changed, so the inserted turn can still be
		// reached soon.
		var s = SetOff(Game.NewPrefs(), 1);
		// The turn a zone part queues after its missions comes next here.
		GameState.Levels.missions_order.Insert(1, GameState.Levels.turn_missions[0]);
		float angle = GameState.cam_root_s.camera_ang;
		// Up to 30 s for the turn mission to become current.
		for (int i = 0; i < 60 && !Mission.GetComponent<mt_turn>(); i++) Ride(s, 0.5f);
		Assert.NotNull(Mission.GetComponent<mt_turn>());
		// Up to 20 s more, until the turn mission has ended and the camera angle has moved away
		// from its start value.
		for (int i = 0; i < 40 && (Mission.GetComponent<mt_turn>() || angle == GameState.cam_root_s.camera_ang); i++) Ride(s, 0.5f);
		Game.NoErrors();
		Assert.Null(Mission.GetComponent<mt_turn>());
		Assert.True(angle != GameState.cam_root_s.camera_ang, "camera " + angle + " -> " + GameState.cam_root_s.camera_ang + " " + s.Status());
		Assert.False(Bike.crashed());
	}

	[Fact]
	public void A_first_start_plays_the_tutorial_in_the_tavern_and_sets_off_on_the_turning_lesson()
	{
		string prefs = Game.NewPrefs();
		// Game.Start on fresh prefs, not Returning, so this is a first start and the tutorial
		// plays.
		var s = Game.Start(prefs);
		Assert.Contains("Tap to start", s.Texts());
		// Three taps go through the tutorial's opening, then ten seconds reach the tavern.
		for (int i = 0; i < 3; i++) s.Run("tap");
		s.Wait(10);
		Assert.NotNull(Mission.GetComponent<mt00_tavern>());
		s.Run("tap");
		s.Wait(1);
		Game.NoErrors();
		mt01_route route = Mission.GetComponent<mt01_route>();
		Assert.NotNull(route);
		// An education value of 1 means the turning lesson is running on this route.
		Assert.Equal(1, F<int>(route, "education"));
		Assert.False(GameState.Player.help.main_game);
		// The main game stays off and is saved as "0" while the lesson runs.
		Assert.Equal("0", Game.Saved(prefs)["main_game"]);
		// The lesson stops time at the water's edge until the rider turns; five turns end it.
		Ride(s, 8);
		Game.NoErrors();
		// After eight seconds of riding the lesson has to have moved on to at least stage 2.
		Assert.True(F<int>(route, "education") >= 2, "education " + F<int>(route, "education") + " " + s.Screen());
		Assert.False(Bike.crashed());
	}

	[Fact]
	public void A_bomb_drop_place_hands_the_hero_a_bomb_to_aim_and_a_tap_throws_it()
	{
		var s = SetOff(Game.NewPrefs());
		RideInto(s, at => GameState.POOL.add_bomb_drop_place(at, 0));
		// The drop place shows the aiming arrow and slows time almost to a stop.
		Assert.True(GameState.Player.boom_arrow.activeSelf);
		Assert.True(Time.timeScale < 0.1f, "time x" + Time.timeScale);
		// The bomb is captured before the tap so the check below looks at the same bomb that was
		// handed over.
		bomb b = GameState.POOL.bombs.First(k => k.gameObject.activeSelf);
		s.Wait(0.5f);
		s.Run("tap");
		s.Frames(2);
		Game.NoErrors();
		Assert.False(GameState.Player.boom_arrow.activeSelf);
		// The tap has to hide the arrow and mark this bomb as dropped.
		Assert.True(F<bool>(b, "droped"));
		Ride(s, 1);
		// One second after the throw, time runs at normal speed again.
		Assert.Equal(1, Time.timeScale);
		Assert.False(Bike.crashed());
	}

	[Fact]
	public void A_weapon_crate_draws_the_gun_and_it_shoots_a_skull_beside_the_road()
	{
		var s = SetOff(Game.NewPrefs());
		RideInto(s, at => GameState.POOL.get_airbox(GameState.POOL.airbox.weapon, at, true));
		biker rider = F<biker>(GameState.Player, "Hero_biker");
		Assert.True(rider.enable_gun);
		// Six units ahead and 3 to the side, added with false rather than the true used for skulls
		// on the way, so the rider cannot simply run into it.
		GameState.POOL.add_coin(Ahead(6) + new Vector3(0, 0, 3), false);
		// The pool's cur_coin index, read right after add_coin, gives the skull just placed.
		coin skull = GameState.POOL._Coin[F<int>(GameState.POOL, "cur_coin")];
		Ride(s, 3);
		Game.NoErrors();
		// Life at or below 0 means the skull was shot, since it lay off the rider's path.
		Assert.True(skull.GetComponent<npc_life>().life <= 0, "skull at " + skull.transform.position + " hero " + GameState.Player.HeroBikeT.position);
		Assert.False(skull.target.activeSelf);
		Assert.True(F<GameObject>(rider, "weapon").activeSelf);
		Assert.False(Bike.crashed());
	}

	[Fact]
	public void A_river_zone_is_ridden_by_boat_and_a_leaping_fish_costs_a_heart_and_without_one_sinks_it()
	{
		// Zone 2 part 1 is the river (levels.zone_queue): a checkpoint there starts the run on the water.
		var s = Game.StartAtCheckpoint(Game.NewPrefs(), 2, 1);
		s.Click("play");
		Ride(s, 3);
		Assert.Equal(levels.zones_types.river, GameState.Levels.cur_zone_type);
		// The water type means the run goes on by boat.
		Assert.Equal(bike._Ttype.water, Bike.Ttype);
		// A fish set 16 units ahead starts to swim when the hero is 15 away and leaps as the boat comes.
		GameState.POOL.add_life(GameState.Player.HeroBikeT.position);
		Vector3 at = Ahead(16);
		GameState.POOL.add_obstacle(at);
		// Four seconds aimed at the fish's point, long enough for it to start swimming, leap and
		// meet the boat.
		Ride(s, 4, at);
		Game.NoErrors();
		Assert.True(GameState.Player.hero_lifes.Count == 0, "heart left; hero " + GameState.Player.HeroBikeT.position + " fish " + at);
		Assert.False(Bike.crashed());
		// Waits out the grace time so the second fish meets a boat that can be hurt.
		for (int i = 0; i < 10 && F<float>(Bike, "god_culldown") > 0; i++) Ride(s, 0.5f);
		at = Ahead(16);
		GameState.POOL.add_obstacle(at);
		Ride(s, 4, at);
		Game.NoErrors();
		// The second fish comes with no heart in hand, so it has to sink the boat.
		Assert.True(Bike.crashed());
	}
}
