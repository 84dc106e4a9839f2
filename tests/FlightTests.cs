using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests
{
	[Fact]
	public void A_flight_checkpoint_takes_off_downs_the_boss_plane_lands_and_the_next_part_begins()
	{
		// A player with a saved flight checkpoint in zone 2, part 2 (the part whose flight has the boss) and a heart.
		string prefs = Game.NewPrefs();
		var session = Game.StartAtCheckpoint(prefs, 2, 2, () => GameState.Levels.start_from_flight = GameState.Levels.start_with_life = true);
		player p = GameState.Player;
		Assert.True(session.Click("play"));
		mt10_flight flight = Object.FindObjectsOfType<mt10_flight>().Single();
		Assert.Equal(1, flight.change_zone_progress);

		bool tookOff = false, bossDown = false;
		lastZ = p.HeroBikeT.position.z;
		coolFrames = 0;
		for (int i = 0; i < 90 * 60 && flight.gameObject.activeSelf; i++)
		{
			Steer(session);
			tookOff |= flight.change_zone_progress == 2;
			bossDown |= flight.boss_crash > 0;
		}
		Game.NoErrors();
		Assert.True(tookOff && bossDown);
		Assert.False(flight.gameObject.activeSelf);
		Assert.False(GameState.POOL.ene_plane.activeSelf);
		Assert.Single(Object.FindObjectsOfType<mt_turn>());
		Assert.Equal(3, quavevan.decod(p.current_zone_part));
		var saved = Game.Saved(prefs);
		Assert.Equal(quavevan.cod(3).ToString(), saved["checkpoint_zone_part"]);
		Assert.Equal("0", saved["start_from_flight"]);
		// A first boss plane (no crowns yet) flies on two engines: 20 points each, and 30 for the plane.
		Assert.Equal(2 * 20 + 30, quavevan.decod(p.current_score));
	}

	static float lastZ;
	static int coolFrames;

	/// <summary>
	/// One frame of a player's flying: weave about 1 either side of the middle, across the boss plane's
	/// wings (0.3 either side of a hangar's lane while one is ahead), and turn only while no cannon shot flies.
	/// </summary>
	static void Steer(Session session)
	{
		Transform hero = GameState.Player.HeroBikeT;
		if (!hero)
		{
			session.Frames(1);
			return;
		}
		angar hangar = GameState.POOL.flight_mission_angar;
		bool toHangar = hangar.gameObject.activeSelf && hangar.transform.position.x > hero.position.x;
		float target = toHangar ? hangar.transform.position.z : 0, swing = toHangar ? 0.3f : 1f;
		float z = hero.position.z, dz = z - lastZ;
		lastZ = z;
		bool shotsFlying = GameState.POOL.ene_plane.activeSelf && GameState.POOL.ene_plane_S.canonPS.particleCount > 0;
		if (--coolFrames < 0 && !shotsFlying && (z > target + swing && dz > 0 || z < target - swing && dz < 0 || Mathf.Abs(dz) < 0.001f))
		{
			session.Run("tap");
			coolFrames = 10;
		}
		else
		{
			session.Frames(1);
		}
	}
}
