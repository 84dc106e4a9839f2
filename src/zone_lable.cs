/*
 * Builds banner text as a list of string IDs passed to every get_string in GS, then plays a
 * two-bar animation. set_string sets phase to -0.1; Update moves it toward 1 and shows the top and
 * bottom bars only while it lies in (0,1). The bars are placed and stretched by the AC curve, and
 * the middle part shows while they meet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class zone_lable : MonoBehaviour {
	public AnimationCurve AC;
	public RectTransform top, bottom;
	public GameObject middle;
	public Text topMAT, bottomMAT, midMAT;

	string _size = "$<size=45>";
	public float phase = 1;
	public get_string[] GS;

	/// <summary>
	/// On a loss the list stays empty, yet set_string still replays the animation.
	/// </summary>
	public void race_final(bool win) {
		List<string> ID = new List<string> ();
		if (win) ID.Add ("win_race");
	
		set_string (ID, false);
	}

	public void hide_panel() {
		top.gameObject.active = false;
		bottom.gameObject.active = false;
		middle.active = false;
		phase = 1;
	}

	public void print_plane_lable () {
		List<string> ID = new List<string> ();
		ID.Add (_size);
		ID.Add ("plane_lable");
		ID.Add ("$</size>");
		// The level line is added only while the decoded crown count is below crown_UPG.Length -
		// 1.
		if(quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length-1) {
			ID.Add ("n>");
			ID.Add ("lvl_lable");
			ID.Add ("$" + GameState.Player.get_lvl_plane ().ToString ());
		}
		 
		set_string (ID, false);
	}

	public void print_train_lable () {
		List<string> ID = new List<string> ();
		ID.Add (_size);
		ID.Add ("train_lable");
		ID.Add ("$</size>");
		if(quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length-1) {
			ID.Add ("n>");
			ID.Add ("lvl_lable");
			ID.Add ("$" + GameState.Player.get_lvl_train ().ToString ());
		}
		set_string (ID, true);
	}

	public void print_duel_lable () {
		List<string> ID = new List<string> ();
		ID.Add (_size);
		ID.Add ("duel_lable");
		ID.Add ("$</size>");
		if(quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length-1) {
			ID.Add ("n>");
			ID.Add ("lvl_lable");
			ID.Add ("$" + GameState.Player.get_lvl_duel ().ToString ());
		}
		set_string (ID, true);
	}

	public void print_general_lable () {
		List<string> ID = new List<string> ();
		// Below the last crown level this shows the king label and level; at or above it, only the
		// general label.
		if(quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length-1) {
			ID.Add (_size);
			ID.Add ("king_lable");
			ID.Add ("$</size>");
			ID.Add ("n>");
			ID.Add ("lvl_lable");
			ID.Add ("$" + GameState.Player.get_lvl_general ().ToString ());
		}
		else {
			ID.Add (_size);
			ID.Add ("general_lable");
			ID.Add ("$</size>");
		}
		set_string (ID, true);
	}

	public void print_check_point () {
		List<string> ID = new List<string> ();
		ID.Add (_size);
		ID.Add ("checkpoint_lable");
		ID.Add ("$</size>");
		set_string (ID, false);
	}

	public void race_start () {
		List<string> ID = new List<string> ();
		ID.Add (_size);
		ID.Add ("start_race_lable1");
		ID.Add ("$</size>");
		ID.Add ("n>");
		ID.Add ("start_race_lable2");
		set_string (ID, false);
	}

	public void race_timer (int T) {
		List<string> ID = new List<string> ();
		// T > 0 shows the number and 0 or less shows the start word; beeps play only in race
		// missions.
		if (T > 0) {
			if (GameState.Levels.current_mission.GetComponent<mt04_race> ()) {
				GameState.Audio.play (GameState.Audio.RACE.prepare_signal);
			}
			ID.Add ("$"+T.ToString());
		} 
		else {
			if (GameState.Levels.current_mission.GetComponent<mt04_race> ()) {
				GameState.Audio.play (GameState.Audio.RACE.prepare_signal_last);
			}
			ID.Add ("start_race_GO");
		}
		set_string (ID, false);
	}

	public void print_zone_number () {
		List<string> ID = new List<string> ();
		ID.Add (_size);
		ID.Add ("zone_lable");
		ID.Add ("$</size>");
		ID.Add ("n>");
		ID.Add ("$" + quavevan.decod (GameState.Player.current_zone).ToString () + "-" + quavevan.decod (GameState.Player.current_zone_part).ToString ());
		set_string (ID, true);
	}

	public void set_string (List<string> ID, bool shield) {
		// The whole call is ignored while dead[1] is active.
		if (!GameState.MenuUi.elements.dead [1].gameObject.active) {
			if (GameState.Player.Hero_bike && GameState.Levels.current_mission && !GameState.Levels.current_mission.GetComponent<mt00_tavern> ()) {

				// Shielded labels give the bike a white god cooldown of 1, except in the tavern or
				// when there is no bike or mission.
				if(shield) {
					GameState.Player.Hero_bike.culldown_color = Color.white;
					GameState.Player.Hero_bike.god_culldown = 1;
				}
			}

			foreach (get_string GSs in GS) {
				GSs.set_ID (ID);
			}

			// Starting at -0.1 delays the bars by about 0.29 s at 0.35 per second.
			phase = -0.1f;

			top.gameObject.active = false;
			bottom.gameObject.active = false;
			middle.active = false;
		}
	}

	void Start() {
		top.gameObject.active = false;
		bottom.gameObject.active = false;
		middle.active = false;
		phase = 1;
	}

	void Update () {
		if (phase < 1) {
			// The 0.075 cap keeps a long frame from skipping the animation; at 0.35 per second a
			// full run from -0.1 takes about 3.1 s.
			phase += Mathf.Clamp(Time.unscaledDeltaTime*0.35f, 0 , 0.075f);
		}

		// Everything is hidden each frame and shown again only inside the window, so the bars
		// vanish outside (0,1).
		top.gameObject.active = false;
		bottom.gameObject.active = false;
		middle.active = false;
		if (phase > 0 && phase < 1) {
			// In the tavern, once phase passes 0.15, it jumps to 0.9 to shorten the banner.
			if (GameState.Levels && GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt00_tavern> () && phase > 0.15f) {
				phase = 0.9f;
			}
			top.gameObject.active = true;
			bottom.gameObject.active = true;

			if (phase > 1) {
				phase = 1;
			} else {
				

				float v = AC.Evaluate (phase) * 200;
				// Middle was just hidden above, so it shows only on frames where the bars' offset
				// is within ±1.
				if ((v > -1 && v < 1) && !middle.active) middle.active = true;
				top.localPosition = new Vector3 (-0.5f, v, 0.1f);
				bottom.localPosition = new Vector3 (0.5f, -v, 0);
				// The bars stretch to 1 + 2|AC| and fade as 1 - 5|AC|, fully clear from |AC| =
				// 0.2.
				float ascale = Mathf.Abs (AC.Evaluate (phase));
				top.localScale = new Vector3 (1, 1 + ascale*2, 1);
				bottom.localScale = new Vector3 (1, 1 + ascale*2, 1);

				topMAT.material.SetColor ("_Color", new Color (0.9f, 0.45f, 0, 1 - ascale * 5f));
				bottomMAT.material.SetColor ("_Color", new Color (0, 0.45f, 0.9f, 1 - ascale * 5f));
			}
		}
	}
}
