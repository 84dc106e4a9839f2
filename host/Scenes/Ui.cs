// main_game_scene's canvas: NUI_menu's screens (the `elements` arrays at the indices the code
// reads), the buttons wired to their handlers, the zone banner, the shop and the language list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class MainGameScene
{
	/// <summary>One screen element: its name, the handler when it is a button, and its label (IDs; "$text" literal).</summary>
	struct El
	{
		public string name;
		public UnityAction click;
		/// <summary>
		/// label holds whatever params E was given; with none it is an empty array, which Element
		/// skips.
		/// </summary>
		public string[] label;
		/// <summary>
		/// first stays null unless V or S sets it to value or icon. Element checks only those two
		/// strings, so any other value adds nothing.
		/// </summary>
		public string first;
		public El(string name, UnityAction click = null, params string[] label)
		{
			this.name = name;
			this.click = click;
			this.label = label;
			first = null;
		}
	}

	/// <summary>
	/// Creates one element under parent. With active false, it is switched off right away, before
	/// its click and children are added. Children come in code order: the value text or the icon
	/// first, then the label.
	/// </summary>
	static NUI_elements Element(Transform parent, El e, bool active = true)
	{
		GameObject go = B.Ui(e.name, parent, typeof(NUI_elements));
		if (!active) go.SetActive(false);
		if (e.click != null) go.Btn(e.click);
		if (e.first == "value") B.Label(go.transform, "", "value");
		if (e.first == "icon") B.Ui("icon", go.transform);
		// A label is added only when IDs were given, so E(name) alone makes an element with no
		// label child.
		if (e.label.Length > 0) B.Loc(go.transform, "label", e.label);
		return go.GetComponent<NUI_elements>();
	}

	/// <summary>
	/// All items go under one screen_&lt;name&gt; object. The returned array follows argument
	/// order, and that order is the index the code reads; for example, in the game panel index 1 is
	/// score, which gets a Text and cur_score2txt below.
	/// </summary>
	static NUI_elements[] Panel(string name, params El[] items)
	{
		Transform s = B.Ui("screen_" + name, nuiGo.transform).transform;
		return items.Select(e => Element(s, e)).ToArray();
	}

	/// <summary>A value text as child 0 (the code writes it), then the label.</summary>
	static El V(El e)
	{
		e.first = "value";
		return e;
	}

	/// <summary>A switch: child 0 is the icon the code turns, then the label.</summary>
	static El S(El e)
	{
		e.first = "icon";
		return e;
	}

	/// <summary>
	/// Leaves first null; wrap the result in V or S to get a value text or an icon.
	/// </summary>
	static El E(string name, UnityAction click = null, params string[] label)
	{
		return new El(name, click, label);
	}

	static void Menu()
	{
		menu.NUI_GO = nuiGo;
		pl.game_version_text = B.Label(nuiGo.transform, "", "game_version");
		var el = menu.elements = new NUI_menu._elements();
		links lk = nuiGo.AddComponent<links>();
		lk.quavevan_games_appstore = lk.quavevan_games_playmarket = "https://example.com/games";
		lk.quavevan_games_twitter = "https://example.com/twitter";

		// Index 1, fuel, is what Services passes to gas.close_on_success, so reordering this list
		// changes what the purchase hides.
		el.main = Panel("main",
			E("play", () => pl.leave_tavern(), "press_to_start"),
			E("fuel", () => gas.gas_purchase(), "btn_unlimited_fuel"),
			E("shop", menu.open_shop, "btn_shop"),
			V(E("zone", null, "zone_lable")),
			E("wheel_of_fortune", null, "lbl_wheel"),
			V(E("crowns", menu.open_crown_screen, "lbl_crowns")),
			E("settings", menu.open_credits, "lbl_credits"),
			E("how2play", menu.open_how2play, "lbl_how2play"),
			V(E("best", null, "lbl_best")),
			E("leaderboard", () => leaderboards.open_leaderboards(), "btn_leaderboard"));

		// Both pause and race call pause_game, and touch calls player_action.
		el.game = Panel("game",
			E("pause", menu.pause_game, "lbl_pause"),
			E("score"),
			E("race", menu.pause_game, "lbl_bonus_race"),
			E("touch", () => pl.player_action()));
		el.game[1].gameObject.AddComponent<Text>();
		el.game[1].gameObject.AddComponent<cur_score2txt>();

		el.pause = Panel("pause",
			S(E("sound", pl.change_sound, "lbl_sound")),
			S(E("music", pl.change_music, "lbl_music")),
			E("continue", menu.unpause_game, "btn_continue"),
			E("menu", menu.open_pause_confirm, "btn_menu"),
			E("pause_bg"), E("pause_frame"),
			E("pause_label", null, "lbl_pause"),
			E("race_offer", menu.open_pause_confirm, "lbl_bonus_race"),
			E("debug", null, "$debug"));

		// Services' MenuPromo parents its promo to credits[0]'s parent and appends it to this
		// array. So Menu must run before Services, and the promo ends up as the last element.
		el.credits = Panel("credits",
			S(E("settings_sound", pl.change_sound, "lbl_sound")),
			S(E("settings_music", pl.change_music, "lbl_music")),
			E("back", menu.auto_open_menu, "btn_back"),
			E("rate", () => pl.Rate_btn("yes2"), "btn_rate"),
			E("clear_saves", menu.open_clear_all_saves, "btn_clear_saves"),
			E("language", menu.open_lang, "lbl_language"),
			E("repeat_education", pl.repeat_education, "$Tutorial"),
			E("privacy_policy", lk.open_privacy_policy, "$Privacy policy"),
			E("more_games", lk.open_more_games, "promo_lable"),
			E("twitter", lk.open_twitter, "$Twitter"),
			E("restore", () => gas.gas_restore(), "btn_restore"),
			S(E("autorotation", pl.change_autorotation, "$Autorotation")),
			E("login", () => leaderboards.login(), "btn_leaderboard"),
			S(E("resolution", pl.change_full_resolution, "$Full resolution")),
			E("next_language", loc.next_lang, "btn_next"));

		// Fixed order: 0 close, 1 dead_screen, 2 continue, 3 opponent preview, 4 extra, 5 bonus, 6
		// rate, 7 add_progress. DeadScreen reads index 1 as its root and index 7 as its progress
		// button.
		el.dead = Panel("dead",
			E("dead_close", menu.close_dead_screen, "btn_close"),
			E("dead_screen", null, "lbl_game_over"),
			E("continue_after_death", pl.press_this, "btn_continue"),
			S(E("opponent_preview")),
			E("dead_extra"),
			E("dead_bonus"),
			E("dead_rate", () => pl.Rate_btn("yes1"), "btn_rate"),
			E("add_progress", () => ads.ShowRewarded("get_progress"), "btn_watch_video"));

		el.life = Panel("life",
			E("touch", () => pl.player_action(), "lbl_extra_life"),
			E("extra_life", () => ads.ShowRewarded("extralife"), "btn_watch_video"),
			E("no_extra_life", () => pl.no_extra_life(), "btn_no"));

		// plane_girl[0] is the kiwi, which gets its animated model, and [1] is the speech element,
		// which gets get_string and a Text.
		el.plane_girl = Panel("plane_girl", E("kiwi"), E("speech"));
		menu.plane_girl_text = el.plane_girl[1].gameObject.AddComponent<get_string>();
		el.plane_girl[1].gameObject.AddComponent<Text>();
		menu.kiwi = el.plane_girl[0].gameObject.AddComponent<NUI_kiwi>();
		menu.kiwi.Kiwi = B.Anim(B.Ui("kiwi_model", el.plane_girl[0].transform), "Take 001");
		menu.kiwi.nui_root = el.plane_girl[0];

		el.crown_screen = Panel("crown_screen",
			E("crown_cards"),
			E("crowns_close", menu.close_btn, "btn_close"),
			E("crowns_title", null, "lbl_crown_screen"),
			E("crowns_tap", null, "help_tap"));
		el.main_start = Panel("main_start", E("start", null, "press_to_start"));
		el.airbox = Panel("airbox", E("airbox_back", menu.auto_open_menu, "btn_back"), E("airbox_page", null, "lbl_airbox"));
		el.how2play = Panel("how2play",
			E("journal_title", null, "lbl_how2play"), E("journal_tap", null, "help_tap"), E("journal_hold", null, "help_hold"),
			E("journal_back", menu.auto_open_menu, "btn_back"), E("pelvanex_btn"), E("journal_text"),
			E("journal_prev", menu.journal_prew, "btn_back"), E("journal_next", menu.journal_next, "btn_next"));
		el.rate_menu = Panel("rate",
			E("rate_bg"), E("rate_yes1", () => pl.Rate_btn("yes1"), "btn_yes"), E("rate_no1", () => pl.Rate_btn("no1"), "btn_no"),
			E("rate_yes2", () => pl.Rate_btn("yes2"), "btn_rate"), E("rate_later", () => pl.Rate_btn("later"), "btn_later"),
			E("rate_no2", () => pl.Rate_btn("no2"), "btn_no"));
		el.exit_game = Panel("exit", E("exit_yes", () => menu.exit_game(true), "btn_yes"), E("exit_no", () => menu.exit_game(false), "btn_no"));
		el.pause_confirm = Panel("pause_confirm", E("confirm_yes", () => lv.goto_tavern(), "btn_yes"), E("confirm_no", menu.pause_game, "btn_no"));
		el.clear_all_saves = Panel("clear_all_saves", E("clear_yes", menu.clear_all_saves, "btn_yes"), E("clear_no", menu.open_credits, "btn_no"));
		el.indicators = Panel("indicators", E("bonus_indicator"), E("lava_timer"));
		el.indicators[1].gameObject.AddComponent<Text>();
		el.take_crown = Panel("take_crown", E("take_crown0", pl.press_this, "lbl_new_crown"), E("take_crown1"), E("take_crown2"));
		// Two counters: one on crown_screen[0], the cards holder that CrownScreen also uses, and
		// one on take_crown[2].
		menu.crown_counters = new[] { B.Label(el.crown_screen[0].transform, "", "crown_counter0"), B.Label(el.take_crown[2].transform, "", "crown_counter1") };
		// Six enemy life elements, ene_life0 to ene_life5, with no click or label.
		el.ene_lifes = Panel("ene_lifes", B.Many(6, i => E("ene_life" + i)));
		el.wheel_of_fortune = WheelOfFortune();
		el.race_restart4ad = Panel("race_restart4ad",
			E("restart_race4ad", () => ads.ShowRewarded("restart_race4ad"), "btn_restart_race"));
		// Screens with nothing built get empty arrays rather than being left null.
		el.promo = new NUI_elements[0];
		el.bar = new NUI_elements[0];
		el.lvl_upgrades = new NUI_elements[0];
		el.lvl_progress = new NUI_elements[0];

		// ZoneLabel and Photo only add to the canvas. Shop and Lang must come before the lines
		// that read their buttons into el.shop and el.lang.
		ZoneLabel();
		Photo();
		menu.shop = Shop();
		menu.lang = Lang();
		NUI_shop sh = menu.shop.GetComponent<NUI_shop>();
		el.shop = new[] { sh.back_btn, sh.accept_btn };
		NUI_lang ln = menu.lang.GetComponent<NUI_lang>();
		el.lang = new[] { ln.accept_btn };
		// Both calls need the panels built above: CrownScreen takes crown_screen[0], and
		// DeadScreen reads dead[1] and dead[7].
		CrownScreen(el.crown_screen[0]);
		DeadScreen();
	}

	static void Photo()
	{
		// The photo is kept both on photoCam and in p for the lines below.
		photo p = photoCam.P = B.AddUi<photo>("photo_root", nuiGo.transform);
		p.photoT = B.Ui("photo", p.transform).transform;
		p.photoT.gameObject.Btn(p.open_photo);
		p.photoMR = B.Go("photo_image", p.photoT).Mesh<MeshRenderer>();
		p.shadowT = B.Ui("photo_shadow", p.transform).transform;
		p.Background = B.AddUi<Image>("close_photo", p.photoT);
		p.Background.gameObject.Btn(p.close_photo);
		p.share_btn = Element(p.transform, E("share_photo", photoCam.share_photo, "$Share"));
	}

	static void ZoneLabel()
	{
		// Top, middle and bottom each get a Text and a get_string. GS lists them as top, middle,
		// bottom, unlike their creation order of top, bottom, middle.
		zone_lable zl = zoneLabel = B.AddUi<zone_lable>("zone_label", nuiGo.transform);
		zl.AC = B.Curve();
		zl.top = B.Ui("top", zl.transform).GetComponent<RectTransform>();
		zl.bottom = B.Ui("bottom", zl.transform).GetComponent<RectTransform>();
		zl.middle = B.Ui("middle", zl.transform);
		zl.topMAT = zl.top.gameObject.AddComponent<Text>();
		zl.bottomMAT = zl.bottom.gameObject.AddComponent<Text>();
		zl.midMAT = zl.middle.AddComponent<Text>();
		zl.GS = new[] { zl.top.gameObject.AddComponent<get_string>(), zl.middle.AddComponent<get_string>(), zl.bottom.gameObject.AddComponent<get_string>() };
	}

	static GameObject Lang()
	{
		NUI_lang lang = B.AddUi<NUI_lang>("lang", nuiGo.transform);
		// Built switched off, then given a ScrollRect whose content is lang_points.
		lang.gameObject.SetActive(false);
		lang.lang_points = B.Ui("lang_points", lang.transform).transform;
		lang._SR = lang.gameObject.AddComponent<ScrollRect>();
		lang._SR.content = lang.lang_points.GetComponent<RectTransform>();
		lang.accept_btn = Element(lang.transform, E("lang_ok", menu.close_shop, "btn_ok"));
		return lang.gameObject;
	}

	static void DeadScreen()
	{
		// The dead_screen element is switched off and becomes the NUI_dead_screen root. Everything
		// below is its child, so the whole group starts hidden.
		NUI_elements root = menu.elements.dead[1];
		root.gameObject.SetActive(false);
		NUI_dead_screen ds = menu.NUIds = root.gameObject.AddComponent<NUI_dead_screen>();
		Transform t = root.transform;
		ds.extra_life2ads = Element(t, E("extra_life2ads", () => ads.ShowRewarded("extralife"), "btn_watch_video"));
		ds.crown_lbl = Element(t, E("crown_lbl", null, "lbl_crowns"));
		ds.crown_counter = B.Label(ds.crown_lbl.transform, "", "crown_counter");
		ds.nopopup = Element(t, E("nopopup"));
		// The progress label starts inactive and carries the progress bar that ProgressBar builds
		// at the end.
		ds.progress_lbl = Element(t, E("progress_lbl"), false);
		ds.wheel_lbl = Element(t, E("wheel_lbl", null, "lbl_wheel"));
		ds.b_life_lbl = Element(t, E("b_life_lbl", null, "lbl_bonus_life"));
		ds.b_race_lbl = Element(t, E("b_race_lbl", null, "lbl_bonus_race"));
		// The add_progress button from the dead panel is reused here rather than built anew.
		ds.btn_add_progress = menu.elements.dead[7];
		ds.score_lvl = B.Loc(t, "score_lvl");
		ds.zone_progressor = Element(t, E("zone_progress"));
		ZoneProgressor(ds.zone_progressor);
		ProgressBar(ds.progress_lbl, ds);
	}

	static void ZoneProgressor(NUI_elements root)
	{
		zone_progressor zp = zoneProgress = root.gameObject.AddComponent<zone_progressor>();
		Transform t = root.transform;
		zp.this_NUIE = root;
		// pb_NUIE is the same dead_screen element that DeadScreen uses as its root.
		zp.pb_NUIE = menu.elements.dead[1];
		zp.line = B.Ui("line", t).transform;
		zp.point = B.Ui("point", t).transform;
		zp.slider = B.Ui("slider", t).transform;
		// Six dots and six dot texts, matched by index, then three zone texts, each with a Shadow.
		zp.dot = B.Many(6, i => B.Go("dot" + i, t).Mesh<MeshRenderer>());
		zp.dot_text = B.Many(6, i => B.Label(t, "", "dot_text" + i));
		zp.zone_text = B.Many(3, i => B.AddUi<Text>("zone_text" + i, t, typeof(Shadow)));
		zp.smooth = B.Curve();
		zp.point_loop = B.Curve();
	}

	static void ProgressBar(NUI_elements root, NUI_dead_screen ds)
	{
		// The bar keeps the progress_lbl element as PARENT and the dead screen as NUIds, and it is
		// also handed to the rewarded_events component on ads as PB.
		progress_bar pb = root.gameObject.AddComponent<progress_bar>();
		pb.lerp_curve = B.Curve();
		pb.progress_scale_curve = B.Curve(1, 1);
		pb.PARENT = root;
		pb.NUIds = ds;
		pb.MR = B.Go("bar", root.transform).Mesh<MeshRenderer>();
		pb.MR_mask = B.Go("bar_mask", root.transform).Mesh<MeshRenderer>();
		pb.counter = B.Label(root.transform, "", "counter");
		pb.op_preview = B.Go("op_preview", root.transform).Inactive();
		ads.GetComponent<rewarded_events>().PB = pb;
	}
}
