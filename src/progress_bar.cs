/*
 * Animates the death-screen heroism bar from the old total score to the total after this run.
 * OnEnable clears old previews and calls reset_PB, which adds the run's score to the total, saves,
 * zeroes the run score and picks a fill speed. Update plays the fill once the zone progressor is
 * ready. Reaching max_score triggers a level-up pulse that grants a life start and either a race
 * or a "no more opponents" message. After the fill it may offer a rewarded ad and the wheel label,
 * and on press goes to a race preview or the tavern; progress_reward applies an ad reward of
 * score4add.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class progress_bar : MonoBehaviour {

	public AnimationCurve lerp_curve, progress_scale_curve;
	public NUI_elements PARENT;
	public NUI_dead_screen NUIds;
	public GameObject op_preview;

	float lerp;
	float lerp_speed = 1.5f;
	float lerp_add_progress;
	float new_skin_speed = 1;

	public float lerp_score;
	float old_score;
	int add_score;
	float new_score = 50;
	float max_score = 300;
	public MeshRenderer MR, MR_mask;
	public Text counter;
	bool skins_enable;
	bool new_max;

	void OnEnable () {
		// These start values let the first tick sound play at once.
		csound = -100;
		csoundF = -1;
		bonus_sound = false;
		// Removes opponent previews parented here by an earlier showing.
		foreach (Transform t in GameState.MenuUi.elements.dead[3].transform.GetChild(0)) {
			Destroy (t.gameObject);
		}

		reset_PB ();
		new_skin_speed = 1;
	

		// Smaller gains fill faster: a gain of 60 gets speed 3, 20 gets 5, and 200 or more stays
		// at 1.
		lerp_speed = 1;
		if (new_score - old_score < 200) lerp_speed = 2;
		if (new_score - old_score < 100) lerp_speed = 3;
		if (new_score - old_score < 75) lerp_speed = 3;
		if (new_score - old_score < 50) lerp_speed = 4;
		if (new_score - old_score < 25) lerp_speed = 5;
	}

	void reset_PB() {
		// Without a player and hero nothing is reset, and the bar keeps its last values.
		if (GameState.Player && GameState.Player.Hero) {
			reward = false;

			counter.text = "+0";
			lerp = 0;
			lerp_add_progress = 0;
			lvlUP_pause_F = 0;
			// Scores are stored encoded and must pass through quavevan.decod before any arithmetic.
			old_score = quavevan.decod (GameState.Player.total_score);
			max_score = GameState.Player.heroism [GameState.Player.get_cur_heroism_score ()].score_need;
			print ("max_score " + max_score);
			skins_enable = false;	
			// Only the first skin not yet owned, in shop order, is checked; skins_enable is set if
			// the current crowns cover its cost.
			foreach (player._skin skin in GameState.Player.skins_SHOP) {
				if (!skin.status) {
					if (skin.crowns <= quavevan.decod (GameState.Player.crown_count)) {
						skins_enable = true;
					}
					break;
				}
			}

			add_score = quavevan.decod (GameState.Player.current_score);
			new_max = false;
			if (GameState.Player.max_score < GameState.Player.current_score) {
				GameState.Player.max_score = GameState.Player.current_score;
				GameState.SaveLoad.save_max_score ();
				GameState.Leaderboard.ReportMaxScore ();

				new_max = true;
			}

			// The run is added to the total and saved before current_score is zeroed, so a later
			// reset_PB adds nothing again.
			GameState.Player.total_score += add_score;
			GameState.SaveLoad.save_score_lvl ();
			new_score = quavevan.decod (GameState.Player.total_score);

			GameState.Player.current_score = quavevan.cod (0);

			lerp_score = old_score;
			set_visual ();
		}
	}
	void Start () {
	}
	
	void set_visual () {
		// The texture offset is -10 times the fill fraction; e.g. 150 of 300 gives -5.
		MR.material.SetTextureOffset ("_MainTex", new Vector2 (lerp_score/max_score*-10, 0.5f));
		MR_mask.material.SetTextureOffset ("_MainTex", new Vector2 (lerp_score/max_score*-10, 0));
	}

	void control_add_progress () {
		// While the rewarded-ad element is shown, the mask previews the bar after a score4add
		// bonus.
		if (GameState.MenuUi.elements.dead [7].status) {
			lerp_add_progress = Mathf.Clamp01 (lerp_add_progress + Time.unscaledDeltaTime * 3);
			float np = Mathf.Clamp (lerp_score + GameState.Player.heroism [GameState.Player.get_cur_heroism_score ()].score4add, 0, max_score);
			// A result within 50 of max snaps to max; e.g. max 300, score 200, bonus 60 gives 260,
			// and 260 + 50 > 300, so 300.
			if (np + 50 > max_score) {
				np = max_score;
			}
			float n = Mathf.Lerp (lerp_score, np, lerp_curve.Evaluate (lerp_add_progress));
			MR_mask.material.SetTextureOffset ("_MainTex", new Vector2 (n / max_score * -10, 0));
		}
	}
	int csound;
	float csoundF;
	bool reward;
	public void progress_reward () {
		// When the shop's add button is showing, the reward goes to the shop instead of the bar.
		if (GameState.SHOP.crown_lock_add_btn.gameObject.active) {
			GameState.ANAL.ad_rewarded ("progress_shop");
			GameState.SHOP.reward_progressor ();
		} else {
			GameState.ANAL.ad_rewarded ("progress_deadscreen");
			GameState.MenuUi.elements.dead [7].status = false;
			old_score = lerp_score;
			new_score = Mathf.Clamp (lerp_score + GameState.Player.heroism [GameState.Player.get_cur_heroism_score ()].score4add, 0, max_score);
			if (new_score + 50 > max_score) {
				new_score = max_score;
			}
			lerp_score = new_score;
			// At max nothing is saved here, because the level-up path in Update resets the total
			// to 0.
			if (lerp_score < max_score) {
				GameState.Player.total_score = quavevan.cod ((int)Mathf.RoundToInt (lerp_score));
				GameState.SaveLoad.save_score_lvl ();
			}
			// lerp = 0 replays the fill from the old to the new value, and reward keeps the
			// counter text from changing.
			lerp = 0;
			reward = true;
		}
	}

	bool bonus_sound;
	float lvlUP_pause_F;
	void Update () {
		control_add_progress ();

		if (csoundF > -0.5f) {
			csoundF -= Time.unscaledDeltaTime;
		}

		// The fill runs only after the zone progressor is shown, with no level-up pulse in
		// progress and no rewarded ad playing.
		if (PARENT.phase == 1 && lerp < 1 && lvlUP_pause_F == 0 && NUIds.zone_progressor.phase > 0.5f  && NUIds.zone_progressor.GetComponent<zone_progressor> ().phase2 == 1 && !GameState.Ads.RewardedIsPlaying ()) {
			if (GameState.Player.press) {
				GameState.Audio.play (GameState.Audio.GUI.GUI_btn);
				lerp_speed = 5;
				new_skin_speed = 2;
			}
			lerp += Time.unscaledDeltaTime * lerp_speed;
			lerp_score = Mathf.Lerp (old_score, new_score + quavevan.decod (GameState.Player.current_score), lerp_curve.Evaluate (lerp));
			string counter_string;
			// On level-up the score level rises, the total resets to 0, and lvlUP_pause_F starts
			// at 0.01 so the pulse branch runs while this branch stops.
			if (lerp_score >= max_score) {
				GameState.Audio.play (GameState.Audio.SPECIAL.take_airbox);
				lerp_score = max_score;
				GameState.Player.score_lvl++;
				GameState.Player.total_score = quavevan.cod (0);
				GameState.SaveLoad.save_score_lvl ();
				lvlUP_pause_F = 0.01f;

				counter_string = "+"+((int)(new_score - old_score)).ToString();
			}
			else {
				counter_string = "+"+((int)(lerp_score - old_score)).ToString();
			}

			if(new_max) counter_string = counter_string+ " " + GameState.Localization.find_string("new_best");

			if (!reward) {
				counter.text = counter_string;
			}

			// A tick sounds once per 10 points and at most every 0.05 s, its pitch rising from 1
			// to 1.5 as the bar fills.
			if (((new_score - old_score) > 0) && csound != ((int)(lerp_score*0.1f)) && csoundF < 0) {
				csoundF = 0.05f;
				csound = (int)(lerp_score*0.1f);
				GameState.Audio.play_speed(GameState.Audio.GUI.progressor, 1+(lerp_score/max_score)*0.5f );
			}


			set_visual ();
		}

		if(lvlUP_pause_F > 0 && lvlUP_pause_F < 1) {
			lvlUP_pause_F += Time.unscaledDeltaTime * new_skin_speed;

			// The scale curve reads twice the pulse progress, so it completes at the pulse's
			// halfway point.
			transform.localScale = new Vector3 (400, 250, 400) * progress_scale_curve.Evaluate (Mathf.Clamp01 (lvlUP_pause_F*2));

			// At 0.85 the level-up pays out: a life start and a new-skin count, and lerp = 1 ends
			// the fill.
			if(lvlUP_pause_F > 0.85f) {
				bonus_sound = true;
				NUIds.b_life_lbl.gameObject.active = true;
				NUIds.b_life_lbl.status = true;
				GameState.Levels.start_with_life = true;
				GameState.SaveLoad.save_start_from ();

				lvlUP_pause_F = 1;
				NUIds.new_skins++;

				PARENT.phase = 1;
				lerp = 1;
				lvlUP_pause_F = 0;

				// With no affordable skin the race start is cleared and a message is shown;
				// otherwise the race label appears and an opponent is picked.
				if (!skins_enable) {
					List<string> ID = new List<string> ();
					ID.Add ("kiwi_no_more_opp");
					GameState.Levels.start_from_race = false;
					GameState.SaveLoad.save_start_from ();
					GameState.MenuUi.call_plane_girl (ID, NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				} else {
					NUIds.b_race_lbl.gameObject.active = true;
					NUIds.b_race_lbl.status = true;
					bonus_sound = true;
					GameState.Levels.start_from_race = true;
					GameState.Player.get_race_opponent ();
					GameState.SaveLoad.save_start_from ();
				}
			}
		}
		
		if (PARENT.phase == 1 && lerp >= 1 && lvlUP_pause_F == 0) {
			if (!NUIds.b_life_lbl.gameObject.active && skins_enable && GameState.Ads.RewardedIsReady ()) {
				GameState.MenuUi.elements.dead [7].gameObject.active = true;
				GameState.MenuUi.elements.dead [7].status = true;
			}

			// The wheel label is raised once, since it is skipped while already active.
			if (NUIds.wheel_of_F && !NUIds.wheel_lbl.gameObject.active) {
				NUIds.wheel_lbl.gameObject.active = true;
				NUIds.wheel_lbl.status = true;
				bonus_sound = true;
				GameState.Levels.start_from_wheel_of_fortune = true;
				GameState.SaveLoad.save_start_from ();
			}

			if (bonus_sound) {
				bonus_sound = false;
				GameState.Audio.play (GameState.Audio.GUI.crown_plus);
			}

			lerp += Time.unscaledDeltaTime;
			// After 0.15 s the continue element appears; lerp stays at 1.5 so press is checked
			// every frame.
			if (lerp > 1.15f) {
				GameState.MenuUi.elements.dead [2].gameObject.active = true;
				GameState.MenuUi.elements.dead [2].status = true;

				if (GameState.Player.press) {
					GameState.Audio.play (GameState.Audio.GUI.GUI_btn);

					// A race preview needs new skins and an affordable one: labels hide and the
					// opponent's shop model is placed under the first child of dead[3].
					if (NUIds.new_skins > 0 && skins_enable) {
						GameState.Levels.start_from_race = true;
						GameState.Player.get_race_opponent ();
						GameState.SaveLoad.save_start_from ();

						GameState.PhotoCam.P.hide_photo ();
						NUIds.nopopup.status = false;
						NUIds.crown_lbl.status = false;
						NUIds.progress_lbl.status = false;
						NUIds.wheel_lbl.status = false;
						NUIds.b_life_lbl.status = false;
						NUIds.b_race_lbl.status = false;
						NUIds.zone_progressor.status = false;
						GameState.MenuUi.elements.dead [3].gameObject.active = true;
						GameState.MenuUi.elements.dead [3].status = true;

						op_preview = Instantiate (GameState.Player.skins_SHOP [GameState.Levels.start_from_race_npc].shop_skin_GO, new Vector3 (), Quaternion.identity);
						op_preview.transform.parent = GameState.MenuUi.elements.dead [3].transform.GetChild (0);
						op_preview.transform.localPosition = new Vector3 ();
						op_preview.transform.localEulerAngles = new Vector3 (0, 309, 0);
						op_preview.transform.localScale = new Vector3 (1, 1, 1);
						op_preview.GetComponent<MeshRenderer> ().material.SetFloat ("_Outline", 0);

						List<string> ID = new List<string> ();

						GameState.Audio.play (GameState.Audio.BIKE.speed_up);

						ID.Add ("PG_new_opp");
						GameState.MenuUi.call_plane_girl (ID, NUI_menu._plane_girl_mode.new_skin_chalange, NUI_kiwi._Atype.smile);

					} else {
						GameState.Levels.goto_tavern ();
					}
				}
				lerp = 1.5f;
			}
		}
	}
}
