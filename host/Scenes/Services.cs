// main_game_scene's service pieces: the leaderboard IDs, what the fuel purchase hides on success,
// the promo icon on the settings screen (menu_promo) and the skins' promo links (NUI_skin_promo).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class MainGameScene
{
	static void Services()
	{
		leaderboards.leaderboardID_android = "rider_best_android";
		leaderboards.leaderboardID_ios = "rider_best_ios";
		gas.close_on_success = new[] { menu.elements.main[1] };
		MenuPromo();
		foreach (player._skin s in pl.skins_SHOP)
		{
			s.promo.android_link = "https://example.com/skins/" + s.promo.name;
			s.promo.sprite = new Sprite { name = s.promo.name + "_promo" };
		}
	}

	/// <summary>The promo icon, last of the settings screen's elements; built inactive, so it picks its promo when the screen opens.</summary>
	static void MenuPromo()
	{
		NUI_elements el = Element(menu.elements.credits[0].transform.parent, E("promo", null, "promo_lable"), false);
		menu_promo mp = el.gameObject.AddComponent<menu_promo>();
		el.gameObject.Btn(mp.open_link);
		mp.IMG = B.AddUi<Image>("promo_icon", el.transform);
		mp.promo_ico = new List<menu_promo._promo_ico>
		{
			new menu_promo._promo_ico
			{
				name = "rider_2",
				android_link = "https://example.com/games/rider-2",
				ios_link = "https://example.com/games/rider-2-ios",
				icos = new List<Sprite> { new Sprite { name = "rider_2_icon" } },
			},
		};
		menu.elements.credits = menu.elements.credits.Concat(new[] { el }).ToArray();
	}
}
