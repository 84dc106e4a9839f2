/*
 * Exercises the shop, the crown cards and the wheel of fortune for a returning player.
 * ReturningPlayer sets crowns, opened cards and any extras in a setup callback before
 * Game.Returning restarts from the saved keys, so the checks see state that went through saving.
 * The wheel's private fields new_i and ang are read by reflection; StopOn polls them frame by
 * frame and taps when the wanted sector is reached. Results are checked in GameState, in the
 * visible texts and buttons, and in the saved keys.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	/// <summary>A returning player with these crowns and the first cards open (and any more set up), restarted from the saved keys.</summary>
	static Session ReturningPlayer(string prefs, int crowns, int cards, System.Action more = null)
	{
		return Game.Returning(prefs, () =>
		{
			// Crowns are stored encoded, hence quavevan.cod.
			GameState.Player.crown_count = quavevan.cod(crowns);
			// Opens the first cards crown_UPG[0] to crown_UPG[cards - 1].
			for (int c = 0; c < cards; c++) GameState.Player.crown_UPG[c].status = true;
			more?.Invoke();
		});
	}

	static NUI_wheel_of_fortune Wheel()
	{
		return GameState.MenuUi.elements.wheel_of_fortune[0].GetComponent<NUI_wheel_of_fortune>();
	}

	static float WheelField(string name)
	{
		// Reads a private instance field; Convert.ToSingle turns an int field such as new_i or a
		// float field such as ang into one float type.
		return System.Convert.ToSingle(typeof(NUI_wheel_of_fortune).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Wheel()));
	}

	/// <summary>Watches the spinning wheel and taps when the pointer has just entered the sector (0 and 6 are one sector).</summary>
	static void StopOn(Session session, int sector)
	{
		// Lets the wheel get spinning before the pointer is sampled.
		session.Wait(0.6f);
		for (int i = 0; i < 300; i++)
		{
			int at = (int)WheelField("new_i") % 6;
			// Taps only in the first half of a 60-degree sector. With ang = 95, 125 repeated over
			// 60 is 5, which is below 30, so it taps; with ang = 125 the value is 35 and it keeps
			// waiting.
			if (at == sector % 6 && Mathf.Repeat(WheelField("ang") + 30, 60) < 30) break;
			// Up to 300 frames; if the sector never comes, the tap below still happens and the
			// caller's checks fail.
			session.Frames(1);
		}
		session.Run("tap");
	}

	[Fact]
	public void Shop_lists_the_skins_previews_one_equips_an_owned_one_and_the_hero_wears_it_after_a_restart()
	{
		string prefs = Game.NewPrefs();
		var session = ReturningPlayer(prefs, 2, 3, () => GameState.Player.skins_SHOP[1].status = true);

		session.Click("shop");
		session.Wait(1);
		NUI_shop shop = GameState.SHOP;
		// Equipped orange, owned white, locked half-grey; the equipped skin offers only "back".
		Color[] row = Enumerable.Range(0, 6).Select(i => shop.shop_skins.GetChild(i).GetComponent<Text>().color).ToArray();
		Assert.Equal(new Color(0.898f, 0.341f, 0.156f), row[0]);
		Assert.Equal(Color.white, row[1]);
		Assert.Equal(Color.white * 0.5f, row[5]);
		Assert.Contains("shop_close", session.Buttons());
		// Equipped skin on show: shop_close is offered but select_skin is not.
		Assert.DoesNotContain("select_skin", session.Buttons());
		session.Click("Ghost");
		session.Wait(1);
		Assert.Contains("2/5", session.Texts());
		Assert.StartsWith("skin05_ghost_preview", shop.cur_skin.name);

		session.Click("Bandit");
		session.Wait(1);
		Assert.StartsWith("skin01_bandit_preview", shop.cur_skin.name);
		// An owned skin that is not equipped swaps shop_close for select_skin.
		Assert.Contains("select_skin", session.Buttons());
		Assert.DoesNotContain("shop_close", session.Buttons());
		session.Click("select_skin");
		session.Wait(1);
		Game.NoErrors();
		Assert.Equal("skin01_bandit", Game.Saved(prefs)["current_skin"]);
		Assert.Contains("play", session.Buttons());

		// A restart from the saved prefs checks that the chosen skin is put on the hero.
		Game.Start(prefs);
		Game.NoErrors();
		Assert.Equal("skin01_bandit", GameState.Player.current_skin.name);
		Assert.StartsWith("skin01_bandit", GameState.Player.Hero.name);
	}

	[Fact]
	public void Rewarded_ads_fill_a_locked_skins_progress_and_a_full_bar_sets_and_saves_the_challenge_race()
	{
		string prefs = Game.NewPrefs();
		var session = ReturningPlayer(prefs, 1, 2, () => GameState.Player.total_score = quavevan.cod(350));
		session.Click("shop");
		session.Wait(1);
		session.Click("Bandit");
		session.Wait(1);
		Assert.Contains("crown_lock_add", session.Buttons());

		session.Click("crown_lock_add");
		session.Wait(1);
		var saved = Game.Saved(prefs);
		// The first ad adds 100 to the total: 350 becomes 450, and the race is not set yet.
		Assert.Equal(quavevan.cod(450).ToString(), saved["total_score"]);
		Assert.Equal("0", saved["start_from_race"]);

		session.Click("crown_lock_add");
		session.Wait(1);
		Game.NoErrors();
		saved = Game.Saved(prefs);
		Assert.Equal("1", saved["start_from_race"]);
		Assert.Equal("1", saved["start_from_race_npc"]);
		// The second ad fills the bar: the race flags are saved, the total goes back to 0 and
		// score_lvl to 2.
		Assert.Equal(quavevan.cod(0).ToString(), saved["total_score"]);
		Assert.Equal(quavevan.cod(2).ToString(), saved["score_lvl"]);
		Assert.False(GameState.MenuUi.shop.activeSelf);
		Assert.Contains("A new rival challenges you! Tap to race!", session.Texts());
	}

	[Fact]
	public void Crown_screen_flips_a_card_per_crown_saves_them_and_the_next_run_applies_them()
	{
		string prefs = Game.NewPrefs();
		// Two crowns and only the first card open: the tavern opens the crown screen by itself.
		var session = ReturningPlayer(prefs, 2, 1);
		session.Wait(1);
		var saved = Game.Saved(prefs);
		// With two crowns, the two cards after the first are flipped and saved; the third stays
		// closed.
		Assert.Equal("1", saved["02upg_megabomb"]);
		Assert.Equal("1", saved["03upd_lifeX2"]);
		Assert.Equal("0", saved["04upd_roulette"]);
		var texts = session.Texts().ToList();
		Assert.Contains("Megabomb", texts);
		Assert.Contains("2 hearts", texts);

		session.Click("crowns_close");
		session.Wait(1);
		session.Click("play");
		session.Wait(1);
		Game.NoErrors();
		player p = GameState.Player;
		Assert.True(p.upgrades.gun && p.upgrades.megabomb && p.upgrades.lifeX2);
		Assert.False(p.upgrades.roulette);
		// The lifeX2 card raises the hero's maximum to 2 hearts.
		Assert.Equal(2, p.hero_max_life);
	}

	[Fact]
	public void A_high_scoring_death_arms_the_wheel_a_tap_spins_it_a_tap_stops_it_and_sector_4_gives_the_megabomb()
	{
		string prefs = Game.NewPrefs();
		var session = ReturningPlayer(prefs, 3, 4);
		session.Click("play");
		session.Wait(1);
		// A score of 60 is what this test relies on to arm the wheel.
		GameState.Player.current_score = quavevan.cod(60);
		// Declines any extra-life offer every half second, for at most 20 s, until the dead
		// screen's continue button shows.
		for (int i = 0; i < 40 && !session.Buttons().Contains("continue_after_death"); i++)
		{
			session.Wait(0.5f);
			session.Click("no_extra_life");
		}
		Assert.Equal("1", Game.Saved(prefs)["start_from_wheel_of_fortune"]);
		Assert.Contains("Wheel of fortune", session.Texts());

		session.Click("continue_after_death");
		session.Wait(3);
		session.Click("play");
		session.Wait(1);
		Assert.Contains("Tap to spin the wheel!", session.Texts());
		session.Run("tap");
		StopOn(session, 4);
		// The saved wheel flag is cleared once the spin is stopped.
		Assert.Equal("0", Game.Saved(prefs)["start_from_wheel_of_fortune"]);
		session.Wait(1.5f);
		Game.NoErrors();
		// The wheel has to come to rest on sector 4 exactly.
		Assert.Equal(4, (int)WheelField("new_i"));
		Assert.True(GameState.Player.upgrades.cur_megabomb);
		Assert.Equal("1", Game.Saved(prefs)["wof"]);
		Assert.Contains("touch", session.Buttons());
	}

	[Fact]
	public void Wheel_sectors_0_and_6_give_a_life_2_the_gun_and_the_odd_ones_nothing()
	{
		string prefs = Game.NewPrefs();
		var session = ReturningPlayer(prefs, 3, 4);
		player p = GameState.Player;
		// Three spins in a row, each on a fresh run from the tavern.
		foreach (int sector in new[] { 0, 2, 1 })
		{
			// Set again on every pass, since stopping the wheel clears the flag.
			GameState.Levels.start_from_wheel_of_fortune = true;
			session.Click("play");
			session.Wait(1);
			int hearts = p.hero_lifes.Count;
			session.Run("tap");
			StopOn(session, sector);
			session.Wait(1.5f);
			Assert.Equal(sector, (int)WheelField("new_i") % 6);
			// Only sector 0 adds a heart; the other sectors leave the count as it was.
			Assert.Equal(sector == 0 ? hearts + 1 : hearts, p.hero_lifes.Count);
			// Only sector 2 draws the gun.
			Assert.Equal(sector == 2, p.Hero.GetComponent<biker>().enable_gun);
			Assert.False(p.upgrades.cur_megabomb);
			Assert.Contains("touch", session.Buttons());
			session.Click("pause");
			session.Wait(0.5f);
			session.Click("menu");
			session.Wait(0.5f);
			// Leaves the run through pause, menu and confirm so the next pass starts from the
			// tavern again.
			session.Click("confirm_yes");
			session.Wait(3);
		}
		Game.NoErrors();
	}
}
