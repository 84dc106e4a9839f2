/*
 * Checks the game's hookups to ads, analytics, the store, the leaderboard, photo sharing and
 * links. Each service call is observed by capturing printed output with Printed around a click or
 * wait and matching its lines, next to player state, visible texts and buttons and saved prefs.
 * RideAndCrash sets off and sets an encoded score, and since nobody steers the rider crashes;
 * WaitForButton then polls until the following screen offers the expected button. The store's
 * TestPaid flag and Social.Scores are static, so the tests reset them around their use.
 */
using static Game;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
	/// <summary>Lets time pass until the button shows (at most 20 s).</summary>
	static void WaitForButton(Session session, string name)
	{
		// At most 200 waits of 0.1 s, about 20 s, stopping early once the button shows.
		for (int i = 0; i < 200 && !session.Buttons().Contains(name); i++)
		{
			session.Wait(0.1f);
		}
		// Fails here with the button's name if it never appeared.
		Assert.Contains(name, session.Buttons());
	}

	/// <summary>Sets off on a run that has scored this much and lets the rider crash (nobody turns).</summary>
	static void RideAndCrash(Session session, int score = 30)
	{
		Assert.True(session.Click("play"));
		session.Wait(1);
		// The score is stored encoded, so it is written through quavevan.cod; the default of 30 is
		// what the dead-screen checks expect to see added to the total.
		GameState.Player.current_score = quavevan.cod(score);
	}

	[Fact]
	public void The_extra_life_video_on_the_life_screen_gives_the_heart_and_the_run_goes_on()
	{
		var session = Returning(Game.NewPrefs());
		RideAndCrash(session);
		WaitForButton(session, "extra_life");

		// Only the output of the click is captured, so the ad and analytics lines come from the
		// extra-life video.
		string printed = Printed(() => session.Click("extra_life"));
		session.Wait(1);
		Game.NoErrors();
		Assert.Contains("ad: rewarded video finished", printed);
		Assert.Contains("analytics: 1.0_ad_rewarded reason=extralife", printed);
		// After the reward the game offers a touch button and the pause button and takes away the
		// extra-life offer.
		Assert.Contains("touch", session.Buttons());
		Assert.DoesNotContain("extra_life", session.Buttons());
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("pause", session.Buttons());
	}

	[Fact]
	public void The_progress_video_on_the_dead_screen_adds_to_the_scene_progress_bar_and_saves_the_total()
	{
		string prefs = Game.NewPrefs();
		var session = Returning(prefs);
		GameState.Player.crown_count = quavevan.cod(1); // the next rider is affordable, so the bar offers the video
		RideAndCrash(session);
		WaitForButton(session, "no_extra_life");
		session.Click("no_extra_life");
		WaitForButton(session, "add_progress");
		// The run's 30 points have already been added to the total before the video.
		Assert.Equal(30, quavevan.decod(GameState.Player.total_score));

		string printed = Printed(() => session.Click("add_progress"));
		session.Wait(1);
		Game.NoErrors();
		Assert.Contains("analytics: 1.0_ad_rewarded reason=progress_deadscreen", printed);
		// The video adds 100 to the total: 30 becomes 130, saved as the encoded value.
		Assert.Equal(130, quavevan.decod(GameState.Player.total_score));
		Assert.Equal(quavevan.cod(130).ToString(), Game.Saved(prefs)["total_score"]);
	}

	[Fact]
	public void The_dead_screen_shows_an_interstitial_when_the_popup_queue_is_full_and_the_listener_answers()
	{
		var session = Returning(Game.NewPrefs());
		gas_system gas = GameState.GasSystem;
		// One short of popup_show_queue before the run; the test expects this death to show an
		// interstitial and to set the counter back to 0.
		gas.popup_cur_queue = gas.popup_show_queue - 1;
		// With a score of 0 the dead screen comes without the extra-life step, so the test waits
		// for continue_after_death directly.
		RideAndCrash(session, 0);

		string printed = Printed(() => WaitForButton(session, "continue_after_death"));
		Game.NoErrors();
		Assert.Contains("ad: interstitial shown", printed);
		Assert.Contains("Interstitial opened", printed);
		Assert.Contains("Interstitial closed", printed);
		Assert.True(GameState.MenuUi.NUIds.nopopup.status); // the close is handed on to the dead screen
		Assert.Equal(0, gas.popup_cur_queue);
	}

	[Fact]
	public void The_fuel_purchase_stays_unpaid_and_a_restore_finds_nothing()
	{
		string prefs = Game.NewPrefs();
		var session = Returning(prefs);

		// Without TestPaid the purchase fails: fuel stays on, the hold screen closes and an error
		// message shows.
		string printed = Printed(() => session.Click("fuel"));
		Game.NoErrors();
		Assert.Contains("store: purchase of infinity_fuel failed", printed);
		Assert.True(GameState.GasSystem.gas_enable);
		Assert.False(GameState.GasSystem.hold_screen.activeSelf);
		Assert.Contains("Something went wrong. Try again later.", session.Texts());
		Assert.Contains("fuel", session.Buttons());

		session.Click("settings");
		session.Wait(1);
		// A restore with nothing bought reports so and leaves fuel enabled.
		printed = Printed(() => session.Click("restore"));
		Game.NoErrors();
		Assert.Contains("store: restore found nothing", printed);
		Assert.True(GameState.GasSystem.gas_enable);
		Assert.False(GameState.GasSystem.hold_screen.activeSelf);
		Assert.Contains("No purchases to restore.", session.Texts());
		Assert.Equal("1", Game.Saved(prefs)["gas_enable"]);
	}

	[Fact]
	public void A_paid_purchase_unlocks_unlimited_fuel_for_good_hides_the_fuel_button_and_stops_the_interstitials()
	{
		string prefs = Game.NewPrefs();
		var session = Returning(prefs);
		// Makes the store treat the next purchase as paid.
		StoreService.TestPaid = true;
		try
		{
			session.Click("fuel");
		}
		finally
		{
			// Reset in finally so a failing click cannot leave later tests with paid purchases.
			StoreService.TestPaid = false;
		}
		session.Wait(1);
		Game.NoErrors();
		Assert.False(GameState.GasSystem.gas_enable);
		Assert.False(GameState.GasSystem.hold_screen.activeSelf);
		// Paying turns fuel off and saves the key as "0".
		Assert.Equal("0", Game.Saved(prefs)["gas_enable"]);
		Assert.DoesNotContain("fuel", session.Buttons());

		// A fresh start from the same prefs checks that the purchase was kept.
		session = Game.Start(prefs);
		Assert.False(GameState.GasSystem.gas_enable);
		Assert.DoesNotContain("fuel", session.Buttons());
		// The popup counter is set to full, yet no interstitial may appear once fuel is bought.
		GameState.GasSystem.popup_cur_queue = GameState.GasSystem.popup_show_queue;
		RideAndCrash(session, 0);
		string printed = Printed(() => WaitForButton(session, "continue_after_death"));
		Game.NoErrors();
		Assert.DoesNotContain("ad: interstitial", printed);
	}

	[Fact]
	public void The_leaderboard_signs_in_at_the_start_opens_from_the_menu_and_gets_the_best_score_of_a_run()
	{
		// Cleared first because the score store is static and would otherwise keep scores from
		// earlier tests.
		Social.Scores.Clear();
		Session session = null;
		// Captured around the session's creation, since signing in happens when the game starts.
		string printed = Printed(() => session = Returning(Game.NewPrefs()));
		Assert.Contains("social: signed in", printed);

		printed = Printed(() => session.Click("leaderboard"));
		Assert.Contains("social: leaderboard shown", printed);

		RideAndCrash(session, 40);
		WaitForButton(session, "no_extra_life");
		session.Click("no_extra_life");
		WaitForButton(session, "continue_after_death");
		Game.NoErrors();
		Assert.Equal(40, quavevan.decod(GameState.Player.max_score));
		// The run's best of 40 has to reach the leaderboard key as a long.
		Assert.Equal(40L, Social.Scores["rider_best_android"]);
	}

	[Fact]
	public void The_photo_of_the_run_shows_on_the_dead_screen_opens_closes_and_is_shared_as_a_png()
	{
		string dataPath = Runtime.PersistentDataPath;
		// A fresh temporary folder per test, so the photo read below is the one this run wrote.
		Runtime.PersistentDataPath = Path.Combine(Path.GetTempPath(), "rider-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			var session = Returning(Game.NewPrefs());
			RideAndCrash(session, 0);
			WaitForButton(session, "photo");
			Assert.DoesNotContain("share_photo", session.Buttons());

			session.Click("photo");
			WaitForButton(session, "share_photo");
			string printed = Printed(() => session.Click("share_photo"));
			string file = Path.Combine(Runtime.PersistentDataPath, "screen_X.png");
			Assert.Contains("share: #hellrider2 " + Runtime.PersistentDataPath + "/screen_X.png", printed);
			Assert.DoesNotContain("share error", printed);
			// The file has to begin with the PNG signature bytes.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4).ToArray());

			session.Click("close_photo");
			session.Wait(0.5f);
			Game.NoErrors();
			Assert.DoesNotContain("share_photo", session.Buttons());
			Assert.Contains("photo", session.Buttons());
		}
		finally
		{
			// The shared path is put back even if an assertion fails.
			Runtime.PersistentDataPath = dataPath;
		}
	}

	[Fact]
	public void The_promo_icons_and_the_privacy_links_open_their_links_and_send_their_analytics_events()
	{
		string prefs = Game.NewPrefs();
		// Each click gets its own new session on the same prefs, so the privacy choice is made
		// before any Returning session.
		string printed = Printed(() => new Session(prefs, 1).Click("read_more_btn"));
		Assert.Contains("open url: https://example.com/privacy", printed);
		Assert.Contains("analytics: 1.0_privacy_read_more", printed);
		printed = Printed(() => new Session(prefs, 1).Click("skip_btn"));
		Assert.Contains("analytics: 1.0_privacy_accept", printed);
		// Skipping saves the privacy choice as "accepted".
		Assert.Equal("accepted", Game.Saved(prefs)["privacy_police"]);

		var session = Returning(prefs);
		session.Click("settings");
		WaitForButton(session, "promo");
		printed = Printed(() => session.Click("promo"));
		// The promo icon sends its analytics event and then opens its link.
		Assert.Contains("analytics: 1.0_dont_miss object=rider_2", printed);
		Assert.Contains("open url: https://example.com/games/rider-2", printed);

		session.Click("back");
		session.Click("shop");
		WaitForButton(session, "skin_promo");
		printed = Printed(() => session.Click("skin_promo"));
		Game.NoErrors();
		// The skin promo's analytics event carries the same link that is then opened.
		Assert.Contains("analytics: 1.0_press_skin_promo result=https://example.com/skins/skin00_hellrider", printed);
		Assert.Contains("open url: https://example.com/skins/skin00_hellrider", printed);
	}
}
