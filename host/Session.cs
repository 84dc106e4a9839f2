// The host's side of Unity's player: registers the scenes built in code, loads the first one, reads
// typed commands, steps the frames at 1/60 s and prints the screen as text after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Session
{
	public const float Frame = 1f / 60f;

	/// <summary>Starts the program with its PlayerPrefs file and random seed; the first scene is "privacy".</summary>
	public Session(string playerPrefsPath, int seed)
	{
		Runtime.PlayerPrefsPath = playerPrefsPath;
		Runtime.FrameTime = Frame;
		Runtime.Restart();
		UnityEngine.Screen.SetResolution(1920, 1080, true);
		UnityEngine.Random.InitState(seed);
		Runtime.RegisterScene("privacy", Scenes.Privacy);
		Runtime.RegisterScene("logo", Scenes.Logo);
		Runtime.RegisterScene("main_game_scene", MainGameScene.Build);
		Runtime.LoadScene("privacy");
	}

	public bool Quit
	{
		get { return Runtime.QuitRequested; }
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Runtime.QuitRequested; i++)
		{
			Runtime.Step();
		}
	}

	public void Wait(float seconds)
	{
		Frames(Mathf.RoundToInt(seconds / Frame));
	}

	/// <summary>Runs one typed command; returns false for an unknown or malformed one.</summary>
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string arg = string.Join(" ", words.Skip(1));
		float number;
		switch (words[0])
		{
			case "tap":
				Runtime.SetMouseButton(true);
				Touch();
				Frames(1);
				Runtime.SetMouseButton(false);
				Frames(1);
				return true;
			case "hold":
				if (!Parse(arg, out number)) return false;
				Runtime.SetMouseButton(true);
				Touch();
				Wait(number);
				Runtime.SetMouseButton(false);
				Frames(1);
				return true;
			case "wait":
				if (!Parse(arg, out number)) return false;
				Wait(number);
				return true;
			case "click":
				return Click(arg);
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) return false;
				Runtime.PressKey(key);
				Frames(1);
				return true;
			case "tilt":
				float x, y, z;
				if (words.Length != 4 || !Parse(words[1], out x) || !Parse(words[2], out y) || !Parse(words[3], out z)) return false;
				Runtime.SetAcceleration(new Vector3(x, y, z));
				Frames(1);
				return true;
			case "screen":
				return true;
			case "quit":
				Runtime.QuitRequested = true;
				return true;
		}
		return false;
	}

	static bool Parse(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// Presses the visible button of that name, or the list row whose own text reads so (rows are
	/// clones of one name); its handler runs at once, then a frame passes.
	/// </summary>
	public bool Click(string name)
	{
		Button button = Runtime.Live<Button>().FirstOrDefault(b => b.enabled && b.name == name)
			?? Runtime.Live<Button>().FirstOrDefault(b => b.enabled && b.GetComponent<Text>() != null && b.GetComponent<Text>().text.Trim() == name);
		if (button == null)
		{
			return false;
		}
		Press(button);
		Frames(1);
		return true;
	}

	/// <summary>The finger goes down on the screen: the full-screen touch area under it (a live button named "touch") gets the press.</summary>
	void Touch()
	{
		Button area = Runtime.Live<Button>().FirstOrDefault(b => b.enabled && b.name == "touch");
		if (area != null)
		{
			Press(area);
		}
	}

	/// <summary>Clicks a button through its click handler, as Unity's event system does; like Unity's player, an exception in one is logged and play goes on.</summary>
	static void Press(Button button)
	{
		try
		{
			((IPointerClickHandler)button).OnPointerClick(new PointerEventData());
		}
		catch (Exception e)
		{
			Runtime.Errors.Add(e);
			Console.Error.WriteLine("exception in button " + button.name + ": " + e);
		}
	}

	/// <summary>The visible buttons by name; a list row (a button with a text of its own) by its text.</summary>
	public IEnumerable<string> Buttons()
	{
		return Runtime.Live<Button>().Where(b => b.enabled).Select(b => b.GetComponent<Text>() != null ? b.GetComponent<Text>().text.Trim() : b.name).Distinct();
	}

	public IEnumerable<string> Texts()
	{
		return Runtime.Live<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.text.Trim())
			.Concat(Runtime.Live<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.text.Trim()))
			.Where(t => t.Length > 0);
	}

	/// <summary>Zone and part, score, hearts, crowns, current mission and time scale, read from the game's state.</summary>
	public string Status()
	{
		if (Runtime.CurrentScene != "main_game_scene" || !GameState.Player)
		{
			return "scene " + Runtime.CurrentScene;
		}
		player p = GameState.Player;
		GameObject mission = (GameObject)typeof(levels).GetField("current_mission", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameState.Levels);
		return string.Format(CultureInfo.InvariantCulture, "zone {0}.{1} | score {2} | total {3} | hearts {4} | crowns {5} | mission {6} | time x{7:0.##}",
			quavevan.decod(p.current_zone), quavevan.decod(p.current_zone_part), quavevan.decod(p.current_score),
			quavevan.decod(p.total_score), p.hero_lifes.Count, quavevan.decod(p.crown_count), mission ? mission.name : "-", Time.timeScale);
	}

	/// <summary>
	/// While the hero rides (controlable, not crashed): where the road's middle runs 3 ahead of him, the way he heads
	/// (movement_angle; he rides toward +x, so +z is his left), how far the water is on each side, and the nearest three
	/// of the pool's pieces and the rivals from 1 behind to 15 ahead, each by name, distance ahead and side; else null.
	/// </summary>
	public string Road()
	{
		player p = GameState.Player;
		bike b = p && p.HeroBikeT ? p.HeroBikeT.GetComponent<bike>() : null;
		if (!b || !p.controlable || b.crashed())
		{
			return null;
		}
		Vector3 h = p.HeroBikeT.position;
		IEnumerable<string> ahead = Runtime.Live<MonoBehaviour>().Where(m => m.transform.parent == GameState.POOL.transform && !(m is autoscrooll)).Select(m => m.gameObject).Distinct()
			.Concat(p.bikers.Where(r => r.AI && r.GO).Select(r => r.GO))
			.Where(g => g.transform.position.x > h.x - 1 && g.transform.position.x < h.x + 15).OrderBy(g => g.transform.position.x).Take(3)
			.Select(g => string.Format(CultureInfo.InvariantCulture, " {0} {1:0.0} ahead {2}", g.name, g.transform.position.x - h.x, Side(g.transform.position.z - h.z)));
		return string.Format(CultureInfo.InvariantCulture, "road {0} at 3 ahead | heading {1} | water {2:0.0} left {3:0.0} right | ahead:{4}", Side(quavevan.way_V3_by_X(h.x + 3).z - h.z),
			b.movement_angle < 0 ? "left" : "right", GameState.Levels.water_border - h.z, GameState.Levels.water_border + h.z, string.Join(",", ahead));
	}

	static string Side(float dz)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0:0.0} {1}", Mathf.Abs(dz), dz > 0 ? "left" : "right");
	}

	public string Screen()
	{
		var sb = new StringBuilder();
		sb.AppendLine("buttons: " + string.Join(", ", Buttons()));
		foreach (string t in Texts())
		{
			sb.AppendLine("  " + t.Replace("\n", " / "));
		}
		string road = Road();
		if (road != null)
		{
			sb.AppendLine(road);
		}
		sb.Append(Status());
		return sb.ToString();
	}
}
