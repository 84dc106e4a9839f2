/*
 * Drives the game's menus through a Session opened as a returning player. Press clicks buttons by
 * name, and the tests then check the shown texts and buttons, GameState fields and the prefs file
 * read back with Game.Saved. Several tests write settings into a fresh prefs file from
 * Game.NewPrefs and call Game.Start on that same file to see which values survive a restart. Each
 * test closes with Game.NoErrors, so any error logged during the run fails it.
 */
using static Game;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>Clicks the visible buttons in turn, letting each screen settle a second.</summary>
	static void Press(Session session, params string[] buttons)
	{
		foreach (string b in buttons)
		{
			Assert.True(session.Click(b), b + " is not on the screen: " + string.Join(", ", session.Buttons()));
			session.Wait(1);
		}
	}

	/// <summary>
	/// Reads the y angle of the element's first child, compared to one decimal place. In these
	/// tests 180 reads as on and 0 as off.
	/// </summary>
	static float Icon(NUI_elements e)
	{
		return e.transform.GetChild(0).localEulerAngles.y;
	}

	[Fact]
	public void Settings_switches_flip_turn_their_icons_and_sound_music_and_resolution_come_back_after_a_restart()
	{
		string prefs = Game.NewPrefs();
		var session = Returning(prefs);
		var el = GameState.MenuUi.elements;
		// A new returning player's first credits switch starts at 180, so the turn to 0 below
		// shows the click took effect.
		Assert.Equal(180, Icon(el.credits[0]), 1);
		// Each switch is clicked once on the settings page, so all four flip from on to off.
		Press(session, "settings", "settings_sound", "settings_music", "autorotation", "resolution");
		Game.NoErrors();

		player p = GameState.Player;
		Assert.False(p.enable_sound || p.enable_music || p.auto_rotation || p.full_resolution);
		// Switch icons sit on both the credits and pause lists, and every listed one must now be
		// at 0.
		Assert.All(new[] { el.credits[0], el.credits[1], el.credits[11], el.credits[13], el.pause[0], el.pause[1] }, e => Assert.Equal(0, Icon(e), 1));
		Assert.True(GameState.Audio.MUSIC.musicSource.mute);
		// With full resolution off the width is halved: a default width of 1920 would expect 960.
		Assert.Equal((int)p.default_resolution.x / 2, Screen.currentResolution.width);
		var saved = Game.Saved(prefs);
		// Flags are saved as the strings "0" and "1".
		Assert.Equal("0", saved["enable_sound"]);
		Assert.Equal("0", saved["enable_music"]);
		Assert.Equal("0", saved["full_resolution"]);

		// Reloading from the same file keeps sound, music and resolution off, while auto-rotation
		// is back on after the restart.
		Game.Start(prefs);
		p = GameState.Player;
		Assert.False(p.enable_sound || p.enable_music || p.full_resolution);
		Assert.True(p.auto_rotation);
		Assert.Equal(0, Icon(GameState.MenuUi.elements.credits[1]), 1);
		Game.NoErrors();
	}

	[Fact]
	public void Pause_stops_time_continue_counts_down_back_to_the_ride_and_Escape_asks_before_quitting()
	{
		var session = Returning(Game.NewPrefs());
		Press(session, "play", "pause");
		// Pausing stops game time outright.
		Assert.Equal(0, Time.timeScale);
		// No page opens from the pause screen: a page's back leads to the main menu and leaves the ride paused.
		Assert.Equal(new[] { "sound", "music", "continue", "menu", "photo" }, session.Buttons());

		// Continue does not resume at once. Time stays at 0 through a countdown and is back to 1
		// after half a second, with the pause button shown again.
		session.Click("continue");
		Assert.Equal(0, Time.timeScale);
		session.Wait(0.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("pause", session.Buttons());

		// Escape stops time and asks before quitting. exit_no restores full speed, and a second
		// Escape followed by exit_yes sets the session's Quit flag.
		session.Run("key Escape");
		session.Wait(1);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Leaving already? Quit the game?", session.Texts());
		Press(session, "exit_no");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("pause", session.Buttons());

		session.Run("key Escape");
		session.Wait(1);
		session.Click("exit_yes");
		Assert.True(session.Quit);
		Game.NoErrors();
	}

	[Fact]
	public void How_to_play_pages_on_to_the_air_drops_and_back_to_the_credits()
	{
		var session = Returning(Game.NewPrefs());
		Press(session, "how2play");
		Assert.Contains("Hold to drift", session.Texts());
		// The air drops page offers only its own back button. Back, then how2play, then
		// journal_prev from the first page lands on the settings page.
		Press(session, "journal_next");
		Assert.Equal(new[] { "airbox_back" }, session.Buttons());
		Assert.Contains("Air drops", session.Texts());
		Press(session, "airbox_back", "how2play", "journal_prev");
		Assert.Contains("settings_sound", session.Buttons());
		Assert.DoesNotContain("repeat_education", session.Buttons());
		Game.NoErrors();
	}

	[Fact]
	public void Clear_all_saves_deletes_the_keys_saves_the_defaults_keeps_the_fuel_purchase_and_restarts_the_tutorial()
	{
		string prefs = Game.NewPrefs();
		var session = Returning(prefs);
		// Crowns and best score are set through quavevan.cod, and the saved strings are compared
		// against cod(...).ToString() in the same form.
		GameState.Player.crown_count = quavevan.cod(3);
		GameState.Player.max_score = quavevan.cod(900);
		// Fuel off stands for the fuel purchase; after the clear it must still be saved as "0" and
		// still be off after the restart.
		GameState.GasSystem.gas_enable = false;
		GameState.SaveLoad.save_all();
		// Checks that save_all wrote session_number, so its absence after the clear proves the
		// keys were deleted.
		Assert.True(Game.Saved(prefs).ContainsKey("session_number"));

		Press(session, "settings", "clear_saves");
		Assert.Contains("Erase all progress? This cannot be undone!", session.Texts());
		Press(session, "clear_yes");
		Game.NoErrors();
		var saved = Game.Saved(prefs);
		// The keys are deleted and defaults written back: no crowns, no best score, checkpoint
		// zone 1 and main_game "0".
		Assert.False(saved.ContainsKey("session_number"));
		Assert.Equal(quavevan.cod(0).ToString(), saved["crown_count"]);
		Assert.Equal(quavevan.cod(0).ToString(), saved["max_score"]);
		Assert.Equal(quavevan.cod(1).ToString(), saved["checkpoint_zone"]);
		Assert.Equal("0", saved["main_game"]);
		Assert.Equal("0", saved["gas_enable"]);

		session = Game.Start(prefs);
		Assert.False(GameState.GasSystem.gas_enable);
		Assert.Equal(0, quavevan.decod(GameState.Player.crown_count));
		// After the clear a restart shows the tutorial's start text again.
		Assert.Contains("Tap to start", session.Texts());
		Game.NoErrors();
	}

	[Fact]
	public void Links_open_twitter_more_games_and_the_privacy_policy()
	{
		var session = Returning(Game.NewPrefs());
		Press(session, "settings");
		// Captures console output while the three links are clicked. Only lines starting with
		// "open url" are kept, trimmed and compared in click order.
		string printed = Printed(() => Press(session, "twitter", "more_games", "privacy_policy"));
		Assert.Equal(new[] { "open url: https://example.com/twitter", "open url: https://example.com/games", "open url: http://studio.example/privacy-policy" },
			printed.Split('\n').Where(l => l.StartsWith("open url")).Select(l => l.Trim()));
		Game.NoErrors();
	}

	[Fact]
	public void Rate_prompt_asks_twice_opens_the_store_saves_the_answer_and_does_not_come_back()
	{
		string prefs = Game.NewPrefs();
		var session = StartAtCheckpoint(prefs, 2, 1); // no rate prompt for a player still at the first part
		// as after two runs: the wait is over and the fuel popup is due later
		GameState.Player.rate.rate_wait = GameState.Player.rate.rate_wait_max;
		GameState.GasSystem.popup_cur_queue = 1;
		Press(session, "settings", "back");
		Assert.Contains("rate_yes1", session.Buttons());
		Assert.Contains("Do you like the game?", session.Texts());
		// A first "no" leads to a second question. Its yes opens the store and saves "5" under
		// "rate_" plus the app version.
		Press(session, "rate_no1");
		Assert.Contains("rate_later", session.Buttons());
		Assert.Contains("Would you rate us in the store? It helps a lot!", session.Texts());
		string printed = Printed(() => Press(session, "rate_yes2"));
		Assert.Contains("open url: market://details?id=com.selrobex.hellrider2", printed);
		Assert.Equal("5", Game.Saved(prefs)["rate_" + Application.version]);

		// After that the menu returns without the prompt, and a restart loads rated as true.
		Press(session, "settings", "back");
		Assert.Contains("play", session.Buttons());
		Assert.DoesNotContain("rate_yes1", session.Buttons());
		Game.Start(prefs);
		Assert.True(GameState.Player.rate.rated);
		Game.NoErrors();
	}

	[Fact]
	public void Rate_later_postpones_the_prompt_and_no_ends_it()
	{
		string prefs = Game.NewPrefs();
		var session = StartAtCheckpoint(prefs, 2, 1); // no rate prompt for a player still at the first part
		GameState.Player.rate.rate_wait = GameState.Player.rate.rate_wait_max;
		GameState.GasSystem.popup_cur_queue = 1;
		// Later saves rate_later as "1", and the next return from settings shows no prompt.
		Press(session, "settings", "back", "rate_yes1", "rate_later");
		Assert.Equal("1", Game.Saved(prefs)["rate_later"]);
		Press(session, "settings", "back");
		Assert.DoesNotContain("rate_yes1", session.Buttons());

		// Clearing later and rate_offer and refilling the wait brings the prompt back. Two noes
		// then end it with the same saved "5".
		GameState.Player.rate.later = GameState.Player.rate.rate_offer = false;
		GameState.Player.rate.rate_wait = GameState.Player.rate.rate_wait_max;
		Press(session, "settings", "back", "rate_no1", "rate_no2");
		Assert.True(GameState.Player.rate.rated);
		Assert.Equal("5", Game.Saved(prefs)["rate_" + Application.version]);
		Game.NoErrors();
	}

	[Fact]
	public void The_language_list_shows_every_language_and_picking_one_relabels_the_screens()
	{
		var session = Returning(Game.NewPrefs());
		Press(session, "settings", "language");
		var texts = session.Texts().ToList();
		Assert.All(new[] { "Русский", "Deutsch", "Français", "Español", "Português", "English" }, l => Assert.Contains(l, texts));
		// Picking Deutsch selects language 1 and relabels the list at once. lang_ok returns to the
		// start screen in German, and next_language steps on to language 2.
		Press(session, "Deutsch");
		Assert.Equal(1, GameState.Localization.selected_lang);
		Assert.Contains("Wähle deine Sprache!", session.Texts());
		Press(session, "lang_ok");
		Assert.Contains("Tippen zum Starten", session.Texts());
		Press(session, "settings", "next_language");
		Assert.Equal(2, GameState.Localization.selected_lang);
		Assert.Contains("Musique", session.Texts());
		Game.NoErrors();
	}

	[Fact]
	public void A_label_joins_its_ids_spaces_newlines_and_literals_and_a_language_index_out_of_range_is_undone()
	{
		var session = Returning(Game.NewPrefs());
		get_string label = UnityEngine.Object.FindObjectsOfType<get_string>().First(g => g.transform.parent.name == "play");
		// The ids are joined in order: "new_best" is looked up, "s>" adds a space, "$42" is taken
		// literally as 42, "n>" adds a newline and an unknown id shows as "$no_such_id".
		label.set_ID(new System.Collections.Generic.List<string> { "new_best", "s>", "$42", "n>", "no_such_id" });
		Assert.Equal("NEW BEST! 42\n$no_such_id", label.GetComponent<UnityEngine.UI.Text>().text);
		// 1 is a valid index. 6 and -1 are out of range, and one frame later the index is back at
		// 1, the last valid value, with the label still in German.
		foreach (int lang in new[] { 1, 6, -1 })
		{
			GameState.Localization.selected_lang = lang;
			session.Frames(1);
			Assert.Equal(1, GameState.Localization.selected_lang);
			Assert.StartsWith("NEUER REKORD! 42\n", label.GetComponent<UnityEngine.UI.Text>().text);
		}
		Game.NoErrors();
	}

	[Fact]
	public void The_language_list_left_past_either_end_stays_on_the_end_language_and_a_tap_brings_it_back()
	{
		var session = Returning(Game.NewPrefs());
		Press(session, "settings", "language");
		Transform list = GameState.MenuUi.lang.GetComponent<NUI_lang>().lang_points;
		// Left at y -400 the list springs to Русский near -150; left at y 400 it springs to
		// English near 150. Each must settle within 30 units after a second.
		foreach (var end in new[] { (y: -400f, lang: "Русский", centre: -150f), (y: 400f, lang: "English", centre: 150f) })
		{
			// the finger leaves the list dragged past the first or the last language: it springs back to that one
			list.localPosition = new Vector3(0, end.y, 0);
			session.Wait(1);
			Game.NoErrors();
			Assert.Equal(end.lang, GameState.Localization.find_string("lang_full"));
			Assert.InRange(list.localPosition.y, end.centre - 30, end.centre + 30);
		}
		Press(session, "Deutsch");
		Assert.Equal(1, GameState.Localization.selected_lang);
		Assert.Contains("Wähle deine Sprache!", session.Texts());
		Game.NoErrors();
	}

	[Fact]
	public void The_debug_panel_sets_checkpoints_starts_scores_crowns_riders_upgrades_modes_and_resolution()
	{
		string prefs = Game.NewPrefs();
		var session = Returning(prefs);
		player p = GameState.Player;
		levels lv = GameState.Levels;
		// temp_pause_debug adds the debug panel to the pause screen.
		p.temp_pause_debug = true;
		Press(session, "play", "pause");
		Assert.Contains("GOD MODE OFF", session.Texts());

		// Plain clicks without a wait, so each checkpoint value is read straight after its button.
		for (int i = 1; i <= 5; i++)
		{
			session.Click("dbg_set_" + i + "_x");
			Assert.Equal(i, quavevan.decod(p.checkpoint_zone));
		}
		for (int i = 1; i <= 3; i++)
		{
			session.Click("dbg_set_x_" + i);
			Assert.Equal(i, quavevan.decod(p.checkpoint_zone_part));
		}
		// The start options exclude each other: the end option clears the middle one, and the
		// start option clears all three.
		session.Click("dbg_start_from_middle");
		Assert.True(lv.start_from_middle);
		session.Click("dbg_start_from_end");
		Assert.True(lv.start_from_flight && !lv.start_from_middle);
		session.Click("dbg_start_from_start");
		Assert.False(lv.start_from_flight || lv.start_from_middle || lv.start_from_race);
		int score = quavevan.decod(p.current_score);
		session.Click("dbg_add_current_score_1000");
		Assert.Equal(score + 1000, quavevan.decod(p.current_score));
		session.Click("dbg_add_1_crown");
		Assert.Equal(1, quavevan.decod(p.crown_count));
		session.Click("dbg_cur_0_crowns");
		Assert.Equal(0, quavevan.decod(p.crown_count));
		session.Click("dbg_unlock_all_riders");
		Assert.All(p.skins_SHOP, s => Assert.True(s.status));
		session.Click("dbg_lock_all_riders");
		// Locking every rider leaves the first skin unlocked.
		Assert.All(p.skins_SHOP.Skip(1), s => Assert.False(s.status));
		session.Click("dbg_switch_god_mode");
		session.Click("dbg_switch_gun_mode");
		Assert.True(p.temp_infinity_lifes && p.temp_infinity_gun);
		Assert.Contains("GOD MODE ON", session.Texts());
		Assert.Contains("GUN MODE ON", session.Texts());
		session.Click("dbg_add_life");
		Assert.Single(GameState.POOL.heart_lifes, h => h.gameObject.activeSelf);
		session.Click("dbg_shield_on");
		// The shield time sits in a private field, so it is read by reflection and must exceed 9.
		Assert.True((float)typeof(player).GetField("Hero_shield_active", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p) > 9);
		session.Click("dbg_fps_visible");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<set_fps>());
		// Resolution buttons work from _debug's default size: the low setting halves the width and
		// the high setting restores it.
		Vector2 size = UnityEngine.Object.FindObjectsOfType<_debug>()[0].default_resolution;
		session.Click("dbg_low_Resolution");
		Assert.Equal((int)size.x / 2, Screen.currentResolution.width);
		session.Click("dbg_hi_Resolution");
		Assert.Equal((int)size.x, Screen.currentResolution.width);
		Assert.DoesNotContain("dbg_switch_gas_system", session.Buttons());
		session.Click("dbg_clear_saves");
		// The clear passes if the prefs file is gone or no longer holds session_number.
		Assert.False(File.Exists(prefs) && Game.Saved(prefs).ContainsKey("session_number"));

		Press(session, "dbg_unlock_all_upgrades");
		Assert.All(p.crown_UPG, u => Assert.True(u.status));
		p.help.airbox = p.help.king = false;
		// Finishing the tutorial marks both help lessons seen and unlocks the first crown upgrade.
		Press(session, "play", "pause", "dbg_fin_education");
		Assert.True(p.help.airbox && p.help.king && p.crown_UPG[0].status);
		Press(session, "play", "pause", "dbg_start_from_go");
		Assert.Contains("play", session.Buttons());
		Press(session, "play", "pause");
		session.Click("dbg_lock_all_upgrades");
		Assert.All(p.crown_UPG, u => Assert.False(u.status));
		// Three seconds after locking every upgrade, crowns_close is the only button on screen.
		session.Wait(3);
		Assert.Equal(new[] { "crowns_close" }, session.Buttons());
		Game.NoErrors();
	}
}
