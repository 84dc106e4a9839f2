// The shop (NUI_shop with its two scroll views, the skin rows as buttons), the crown screen's card
// holder (NUI_crown_screen) and the wheel of fortune's screen (NUI_wheel_of_fortune).
using UnityEngine;
using UnityEngine.UI;

static partial class MainGameScene
{
	static GameObject Shop()
	{
		NUI_shop shop = B.AddUi<NUI_shop>("shop", nuiGo.transform);
		Transform t = shop.transform;
		shop.content = B.Ui("content", t).transform;
		shop.cur_skin = B.Ui("cur_skin", shop.content).transform;
		// Dragging sideways spins the preview: the preview scroll moves the controller.
		shop._PREV_SR = B.AddUi<ScrollRect>("preview_scroll", t);
		shop._SR_controller = B.Ui("scroll_controller", shop._PREV_SR.transform).transform;
		shop._PREV_SR.content = shop._SR_controller.GetComponent<RectTransform>();
		// The list of skin rows scrolls up and down; NUI_shop snaps it by its velocity.
		shop._SR = B.AddUi<ScrollRect>("skins_scroll", t);
		shop.shop_skins = B.Ui("shop_skins", shop._SR.transform).transform;
		shop._SR.content = shop.shop_skins.GetComponent<RectTransform>();
		// Accepting an owned skin equips it and closes the shop (close_shop saves it); while an
		// owned skin is shown the back button is hidden, so the accept button is the way out.
		shop.accept_btn = Element(t, E("select_skin", () => { shop.select_this(); menu.close_shop(); }, "btn_select"));
		shop.back_btn = Element(t, E("shop_close", menu.close_shop, "btn_back"));
		shop.crown_lock = Element(t, E("crown_lock", menu.plane_girl_skin_crown_help, "lbl_locked"));
		shop.crown_lock_crown = Element(t, V(E("crown_lock_crown", null, "lbl_need_crowns")));
		shop.crown_lock_progress = Element(t, E("crown_lock_progress"));
		shop.crown_lock_progress_lable = B.Loc(shop.crown_lock_progress.transform, "progress");
		shop.crown_lock_add_btn = Element(t, E("crown_lock_add", () => ads.ShowRewarded("get_progress"), "btn_watch_video"));
		NUI_elements promo = Element(t, E("skin_promo"));
		NUI_skin_promo sp = pl.skin_promo = promo.gameObject.AddComponent<NUI_skin_promo>();
		promo.gameObject.Btn(sp.press_this);
		sp.EL = promo;
		sp.IM = B.AddUi<Image>("promo_image", promo.transform);
		sp.GS = B.Loc(promo.transform, "promo_label", "promo_lable", "n>", "$", "$");
		shop.MR = B.Go("preview", t).Mesh<MeshRenderer>();
		shop.MR_mask = B.Go("preview_mask", t).Mesh<MeshRenderer>();
		return shop.gameObject;
	}

	/// <summary>The shop's row template: the skin's name, a button that picks it (its clones press their own row).</summary>
	static GameObject SkinRow()
	{
		GameObject row = B.Ui("skin_name", prefabs, typeof(Text), typeof(get_string), typeof(NUI_skin_select_this));
		row.Btn(row.GetComponent<NUI_skin_select_this>().select_this);
		return row;
	}

	static void CrownScreen(NUI_elements root)
	{
		root.gameObject.SetActive(false);
		NUI_crown_screen cs = root.gameObject.AddComponent<NUI_crown_screen>();
		root.gameObject.AddComponent<CanvasGroup>();
		cs.activation_turn = B.Curve();
		cs.parent = B.Ui("cards", root.transform).transform;
	}

	/// <summary>
	/// The wheel's screen: [0] the wheel (built inactive, as its OnEnable starts it), [1] the tap
	/// prompt. The wheel's drum turns under a fixed pointer; the overlay darkens while it spins.
	/// </summary>
	static NUI_elements[] WheelOfFortune()
	{
		Transform s = B.Ui("screen_wof", nuiGo.transform).transform;
		NUI_elements wheel = Element(s, E("wof_wheel", null, "lbl_wheel"), false);
		NUI_elements tap = Element(s, E("wof_tap", null, "help_tap"));
		NUI_wheel_of_fortune wof = wheel.gameObject.AddComponent<NUI_wheel_of_fortune>();
		wof.NEL = wheel;
		wof.TAP = tap;
		wof.root = B.Go("wheel_root", wheel.transform).transform;
		wof.baraban = B.Go("drum", wof.root).Mesh<MeshRenderer>().transform;
		wof.counter = B.Go("pointer", wof.root).Mesh<MeshRenderer>().transform;
		wof.MR = B.Go("overlay", wheel.transform).Mesh<MeshRenderer>();
		wof.shotPRT = B.Prts("win_prts", wheel.transform).gameObject;
		wof.StartCur = B.Curve();
		wof.EndCur = B.Curve();
		return new[] { wheel, tap };
	}
}
