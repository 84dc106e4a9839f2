/*
 * Two xUnit tests drive the game on a fresh prefs store. The first walks a first start from the
 * privacy scene through logo to main_game_scene and checks the values then saved. The second sets
 * player progress, writes it with save_all, restarts on the same prefs and checks it is read back
 * and shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void First_start_waits_for_the_privacy_consent_goes_through_logo_writes_the_defaults_and_opens_the_tavern()
	{
		string prefs = Game.NewPrefs();
		var session = new Session(prefs, 1);
		session.Wait(2);
		Assert.Equal("privacy", Runtime.CurrentScene);
		Assert.True(session.Click("skip_btn"));
		// Half a second after skip the scene is still privacy, so the switch is checked frame by
		// frame.
		session.Wait(0.5f);
		Assert.Equal("privacy", Runtime.CurrentScene);
		// Capped at 15 frames so a stuck scene fails the next assert instead of hanging.
		for (int i = 0; i < 15 && Runtime.CurrentScene == "privacy"; i++) session.Frames(1);
		Assert.Equal("logo", Runtime.CurrentScene);
		session.Frames(2);
		Assert.Equal("main_game_scene", Runtime.CurrentScene);
		session.Wait(5);
		Game.NoErrors();

		var saved = Game.Saved(prefs);
		Assert.Equal("1", saved["first_start_ignor_load"]);
		Assert.Equal(quavevan.cod(1).ToString(), saved["checkpoint_zone"]);
		Assert.Equal("0", saved["main_game"]);
		Assert.Single(Object.FindObjectsOfType<mt00_tavern>());
		Assert.Contains("Tap to start", session.Texts());

		// once given, the consent is not asked again
		new Session(prefs, 1).Frames(1);
		// One frame on the same prefs lands on logo, skipping privacy.
		Assert.Equal("logo", Runtime.CurrentScene);
	}

	[Fact]
	public void Progress_saved_by_save_load_comes_back_after_a_restart_and_the_menu_shows_it()
	{
		string prefs = Game.NewPrefs();
		Game.Start(prefs);
		player p = GameState.Player;
		Game.MakeReturningPlayer();
		p.crown_count = quavevan.cod(2);
		p.max_score = quavevan.cod(1234);
		p.total_score = quavevan.cod(500);
		p.checkpoint_zone = quavevan.cod(2);
		p.checkpoint_zone_part = quavevan.cod(3);
		p.crown_UPG[1].status = p.crown_UPG[2].status = true;
		p.enable_music = false;
		GameState.Levels.start_with_life = true;
		p.skins_SHOP[1].status = true;
		p.rate.later = true;
		// This writes the edits to prefs so the second Game.Start can read them.
		GameState.SaveLoad.save_all();

		var session = Game.Start(prefs);
		Game.NoErrors();
		// Re-read so the checks see the player after the restart, not the object edited above.
		p = GameState.Player;
		Assert.Equal(2, quavevan.decod(p.crown_count));
		Assert.Equal(1234, quavevan.decod(p.max_score));
		Assert.Equal(500, quavevan.decod(p.total_score));
		Assert.Equal(2, quavevan.decod(p.checkpoint_zone));
		Assert.Equal(3, quavevan.decod(p.checkpoint_zone_part));
		Assert.False(p.enable_music);
		Assert.True(GameState.Levels.start_with_life);
		Assert.True(p.rate.later);
		Assert.True(p.crown_UPG[2].status);
		Assert.True(p.skins_SHOP[1].status);
		var texts = session.Texts().ToList();
		Assert.Contains("1234", texts);
		Assert.Contains("2", texts);
		// Expects checkpoint zone 2 and part 3 shown together as 2-3.
		Assert.Contains("2-3", texts);
		Assert.Contains("play", session.Buttons());
	}
}
