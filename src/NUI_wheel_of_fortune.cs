/*
 * Runs a wheel-of-fortune minigame as a three-state machine in `shot`, driven by unscaled time and
 * active only once `NEL.phase` passes 0.99. State 0 waits for a first click, then spins the wheel
 * and shows the `TAP` prompt, and a second click stops it. State 1 eases the wheel onto the sector
 * it stopped in; odd sectors are a miss and even sectors a win. State 2 runs a short payout
 * animation, hands control back to the bike and grants the sector's reward. OnEnable must reset
 * `shot`, `speed` and the visuals before each showing.
 */
using UnityEngine;
using System.Collections.Generic;

public class NUI_wheel_of_fortune : MonoBehaviour {


	public Transform baraban, counter;
	public MeshRenderer MR;
	public Transform root;
	public GameObject shotPRT;
	public NUI_elements NEL, TAP;
	public AnimationCurve StartCur, EndCur;
	float speed, ang;
	int old_i, new_i;
	float counter_offset;
	int shot = 0;
	void OnEnable() {
		GameState.Audio.play(GameState.Audio.FX.throwing);
		// Random.Range with ints excludes the upper bound, so the start angle is one of 0, 60, …,
		// 300 and the wheel always begins centred on a sector.
		ang = Random.Range (0, 6)*60;
		baraban.localEulerAngles = new Vector3 (0, 0, ang);
		shotPRT.active = false;

		shot = 0;
		counter_offset = 0;
		MR.material.SetColor ("_TintColor", new Color (0, 0, 0, 0));
		root.localScale = new Vector3 (200, 200, 200);
		// A negative speed marks "waiting for first click": the click branch needs speed < 0 and
		// the spin branch needs speed > 0.
		speed = -0.5f;

		if(!GameState.Player.help.wof) {
			List<string> ID = new List<string> ();
			ID.Add ("kiwi_wof_start");
			GameState.MenuUi.call_plane_girl (ID, NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
		}
	}
	void Update () {
		if (NEL.phase > 0.99f) {
			float m = 0;
		
			if (shot == 0 && speed < 0 && Input.GetMouseButtonDown (0)) {
				if(!GameState.Player.help.wof) {
					List<string> ID = new List<string> ();
					ID.Add ("kiwi_wof_shot");
					GameState.MenuUi.call_plane_girl (ID, NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.passion);
				}

				GameState.Audio.play (GameState.Audio.WOF.start);
				TAP.status = false;
				TAP.phase = 0;
				TAP.gameObject.active = false;
				// Making speed positive lets the spin branch below run in this same frame.
				speed = 0.01f;
			}

			if (shot == 0 && speed > 0) {
				// Speed climbs by 5 per second and is clamped at 1, so full spin is reached about
				// 0.2 s after the click.
				speed = Mathf.Clamp (speed + Time.unscaledDeltaTime * 5, -1, 1);
				ang = Mathf.Repeat (ang + StartCur.Evaluate (speed) * 500 * Time.unscaledDeltaTime, 360);
				baraban.localEulerAngles = new Vector3 (0, 0, ang);
				counter_offset = Mathf.Clamp01 (counter_offset -= Time.unscaledDeltaTime * 5);
			
				// Adding 30 centres each 60-degree sector on its multiple of 60. For example, 95°
				// gives 125/60 = 2, and 350° gives 380/60 = 6, so indices 0 and 6 both mean the
				// sector around 0° and are treated alike below.
				new_i = (int)((ang + 30) / 60);
				if (old_i != new_i) {
					if(new_i != 0) GameState.Audio.play (GameState.Audio.WOF.click);
					counter_offset = 1;
				}
				old_i = new_i;

				counter.transform.localPosition = new Vector3 (0, counter_offset*0.15f, 0);

				if (speed > 0.99f) {
					TAP.gameObject.active = true;
					TAP.status = true;
				}

				// The stop click counts only once the TAP prompt is more than half shown. It also
				// clears the saved "start from wheel" flag.
				if (Input.GetMouseButtonDown (0) && TAP.phase > 0.5f) {
					shot = 1;
					counter_offset = 1;

					GameState.Levels.start_from_wheel_of_fortune = false;
					GameState.SaveLoad.save_start_from ();
				}

				m = Mathf.Clamp01 (StartCur.Evaluate (speed));
			}

			if (shot == 1) {
				if (NEL.status) {
					// new_i is no longer updated here, so the target is the sector the wheel was
					// in at the stop click. EndCur adds up to 45° of swing as speed drains at 2
					// per second.
					ang = Mathf.Lerp (ang, new_i * 60, Time.unscaledDeltaTime * 5);
					speed = Mathf.Clamp01 (speed - Time.unscaledDeltaTime *2);
					baraban.localEulerAngles = new Vector3 (0, 0, ang - EndCur.Evaluate (speed)*45);
					counter_offset = Mathf.Clamp01 (counter_offset -= Time.unscaledDeltaTime * 5);
					counter.transform.localPosition = new Vector3 (0, counter_offset*0.15f, 0);

					// The exact compare works because Clamp01 snaps speed to exactly 0.
					if (speed == 0) {
						if (new_i == 1 || new_i == 3 || new_i == 5) {
							GameState.Audio.play (GameState.Audio.WOF.hit_null);
							if (!GameState.Player.help.wof) {
								List<string> ID = new List<string> ();
								ID.Add ("kiwi_wof_null");
								GameState.MenuUi.call_plane_girl (ID, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.ooy);
								GameState.ANAL.wheel_of_fortune ("-miss-");
							}
						} else {
							GameState.Audio.play (GameState.Audio.WOF.hit_success);

							List<string> ID = new List<string> ();
							ID.Add ("kiwi_wof_success");
							GameState.MenuUi.call_plane_girl (ID, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
						}

						// Marking help as seen stops the hint dialogs above from being shown
						// again.
						GameState.Player.help.wof = true;
						GameState.SaveLoad.save_help ();

						shotPRT.active = true;
						shot = 2;
						// Speed is reused as the payout timer, running from 0.2 to 1 at 2 per
						// second, about 0.4 s.
						speed = 0.2f;
						TAP.status = false;
					}
				}
				// The tint fades only while speed is above 0.875; e.g. speed 1 gives m = 1 and 0.9
				// gives 0.2.
				m = Mathf.Clamp01 (speed*8 - 7);
			}
			MR.material.SetColor ("_TintColor", new Color (0, 0, 0, m * 0.5f));

			if(shot == 2) {	
				speed = Mathf.Clamp01 (speed + Time.unscaledDeltaTime*2);

				if (new_i == 0 || new_i == 2 || new_i == 4 || new_i == 6) {
					// Only winning sectors shrink the wheel root, from 200 toward 130 along
					// EndCur.
					root.localScale = new Vector3 (200, 200, 200) - new Vector3 (70, 70, 70) * EndCur.Evaluate (1-speed);
				}

				if (speed == 1) {
					NEL.status = false;

					GameState.Player.Hero_bike.movement_enable = true;
					GameState.PhotoCam.prepare_shot ("on_start");

					GameState.Player.Hero_bike.movement_angle = -45;
					GameState.Player.Hero_bike.speed_UP = 1;
					GameState.Player.Hero_bike.cur_movement_angle = 0;
					GameState.Player.controlable = true;
					GameState.cam_root_s.look_at = my_camera._look_at.Hero;


					GameState.Levels.next_mission (false);
					GameState.MenuUi.open_game ();

					// Rewards by sector: 4 gives a megabomb, 0 or 6 a life, 2 the gun.
					if (new_i == 4) {
						GameState.Player.upgrades.cur_megabomb = true;
						GameState.POOL.add_addscore(GameState.Localization.find_string("score_megabomb"), 45);
						GameState.ANAL.wheel_of_fortune ("megabomb");
					}

					if (new_i == 0 || new_i == 6) {
						GameState.POOL.add_life (GameState.Player.HeroBikeT.position);
						GameState.POOL.add_addscore(GameState.Localization.find_string("score_life"), 45);
						GameState.ANAL.wheel_of_fortune ("life");
					}

					if (new_i == 2) {
						GameState.POOL.add_addscore(GameState.Localization.find_string("score_gun"), 45);
						GameState.Player.Hero_biker.enable_gun = true;
						GameState.Player.Hero_biker.weapon.transform.localScale = new Vector3 (2.5f, 2.5f, 2.5f);
						GameState.ANAL.wheel_of_fortune ("gun");
					}

					GameState.Levels.airbox ("reset");
				}
			}
		}
	}
}
