using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program through the host with a PlayerPrefs file of the test's own and a fixed seed.</summary>
static class Game
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "rider-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	}

	/// <summary>Starts (or restarts) the program with the prefs file, gives the privacy consent when asked, and waits until main_game_scene has settled.</summary>
	public static Session Start(string prefs, int seed = 1)
	{
		Runtime.Errors.Clear();
		bool ask = !File.Exists(prefs) || !Saved(prefs).ContainsKey("privacy_police");
		var session = new Session(prefs, seed);
		if (ask) session.Click("skip_btn");
		session.Wait(5);
		Assert.Equal("main_game_scene", Runtime.CurrentScene);
		return session;
	}

	/// <summary>The saved keys as the PlayerPrefs file holds them.</summary>
	public static Dictionary<string, string> Saved(string prefs)
	{
		return File.ReadAllLines(prefs).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);
	}

	/// <summary>A player who has finished the tutorial: the main menu opens at the start.</summary>
	public static void MakeReturningPlayer()
	{
		player p = GameState.Player;
		p.help.first_education_finished = p.help.main_start = p.help.main_game = p.help.crown_screen = p.help.language = true;
		p.help.mt01_first = p.help.mt01_drift = true;
		p.crown_UPG[0].status = true;
	}

	/// <summary>Restarts as a returning player (tutorial done, then set up further by more): the main menu opens.</summary>
	public static Session Returning(string prefs, Action more = null, int seed = 1)
	{
		Start(prefs, seed);
		MakeReturningPlayer();
		more?.Invoke();
		GameState.SaveLoad.save_all();
		return Start(prefs, seed);
	}

	/// <summary>Restarts as a returning player whose saved checkpoint is the zone's part.</summary>
	public static Session StartAtCheckpoint(string prefs, int zone, int part, Action more = null)
	{
		return Returning(prefs, () =>
		{
			GameState.Player.checkpoint_zone = quavevan.cod(zone);
			GameState.Player.checkpoint_zone_part = quavevan.cod(part);
			more?.Invoke();
		});
	}

	/// <summary>Runs the action with standard output and error captured; returns what was printed.</summary>
	public static string Printed(Action action)
	{
		TextWriter stdout = Console.Out, stderr = Console.Error;
		var captured = new StringWriter();
		Console.SetOut(captured);
		Console.SetError(captured);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(stdout);
			Console.SetError(stderr);
		}
		return captured.ToString();
	}

	/// <summary>Takes a frame, tapping first if the rider is off the line z by more than within and heads away from it.</summary>
	public static void SteerTo(Session s, float z, float within = 0.3f)
	{
		Transform h = GameState.Player.HeroBikeT;
		float off = h.position.z - z;
		if (Mathf.Abs(off) > within && (off > 0) == (h.GetComponent<bike>().movement_angle < 0)) s.Run("tap");
		else s.Frames(1);
	}

	/// <summary>
	/// Rides as a player does: steers for the road's line ahead of him, or for a target (a crate,
	/// a wall, a skull) until the hero has passed it.
	/// </summary>
	public static void Ride(Session s, float seconds, Vector3? target = null, float ahead = 2)
	{
		for (float t = 0; t < seconds; t += Session.Frame)
		{
			Transform h = GameState.Player.HeroBikeT;
			if (h && GameState.Levels.way_list.Count > 0)
				SteerTo(s, target.HasValue && h.position.x < target.Value.x ? target.Value.z : quavevan.way_V3_by_X(h.position.x + ahead).z);
			else
				s.Frames(1);
		}
	}

	public static void NoErrors()
	{
		Assert.True(Runtime.Errors.Count == 0, string.Join("\n", Runtime.Errors.Select(e => e.ToString())));
	}

	/// <summary>A script's non-public field (the scripts keep their run state internal).</summary>
	public static T F<T>(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(o);
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}
}
