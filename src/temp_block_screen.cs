/*
 * Hides its own GameObject after max_hide_timer seconds, counted from each enable in unscaled
 * time, so it still runs when timeScale is 0. If send_error_connect_msg is set, it first shows an
 * ads-not-ready message.
 */
using UnityEngine;

public class temp_block_screen : MonoBehaviour {

	public float max_hide_timer = 2;
	public bool send_error_connect_msg;
	float hide_timer;

	void OnEnable() {
		hide_timer = max_hide_timer;
	}

	void Update () {
		 
		hide_timer -= Time.unscaledDeltaTime;
		if (hide_timer < 0) {
		
			if (send_error_connect_msg) {
				GameState.MenuUi.call_plane_girl_str ("kiwi_ads_not_ready", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
			}

			gameObject.active = false;
		}
	}
}
