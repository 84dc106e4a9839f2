// The developer's debug panel (_debug) inside the pause screen's debug element (pause[8], shown only
// when player.temp_pause_debug is set; the environment variable RIDER_DEBUG=1 sets it, as a developer
// would in the inspector): its mode texts, the fps readout it toggles and a button for each handler.
// switch_gas_system stays unwired: it would turn the fuel system off without the purchase.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class MainGameScene
{
	static void DebugPanel()
	{
		pl.temp_pause_debug = Environment.GetEnvironmentVariable("RIDER_DEBUG") == "1";
		Transform root = menu.elements.pause[8].transform;
		_debug d = B.AddUi<_debug>("debug_panel", root);
		Transform t = d.transform;
		d.god_mode = B.Label(t, "", "god_mode");
		d.gun_mode = B.Label(t, "", "gun_mode");
		d.gas_system = B.Label(t, "", "gas_system");
		d.GO = B.Label(t, "", "go");
		set_fps fps = B.AddUi<set_fps>("fps", t, typeof(Text));
		fps.FpsText = fps.GetComponent<Text>();
		d.fps_GO = fps.gameObject.Inactive();

		UnityAction[] handlers =
		{
			d.set_1_x, d.set_2_x, d.set_3_x, d.set_4_x, d.set_5_x, d.set_x_1, d.set_x_2, d.set_x_3,
			d.start_from_start, d.start_from_middle, d.start_from_end, d.start_from_go,
			d.clear_saves, d.add_current_score_1000, d.lock_all_upgrades, d.unlock_all_upgrades,
			d.lock_all_riders, d.unlock_all_riders, d.cur_0_crowns, d.add_1_crown,
			d.switch_god_mode, d.switch_gun_mode, d.add_life, d.shield_on, d.fin_education,
			d.fps_visible, d.low_Resolution, d.hi_Resolution,
		};
		foreach (UnityAction h in handlers)
			B.Ui("dbg_" + h.Method.Name, t).Btn(h);
	}
}
