/*
 * Runs a route mission. On a fresh start it clears the levels and sets the camera angle. It then
 * queues random land grounds as the camera nears the built edge, until ground_count runs out and
 * the next mission starts. On a first visit, a tutorial stage machine in education walks through
 * turning, drifting, walls and an airbox. During it, time is slowed, prompts are shown and
 * tutorial grounds are queued instead of counted ones. add_coins places coin rows and records the
 * first coin so Update can point an arrow at it.
 */
using UnityEngine;

public class mt01_route : MonoBehaviour {

	public GameObject[] GR_land;
	public GameObject education_land;
	
	public int ground_count = 3;
	private float build_offset = -50f;
	public int coin_step = 10;
	public int coin_coll = 5;
	private int coin_cur_step;
	
	private bool FB;

	public enum _start_angle {
		deg0,
		deg90,
		deg180,
		deg270,
		random
	}
	public _start_angle start_cam_angle;

	// Use this for initialization
	void Start () {

		// Stage 1 starts the tutorial with controls off, and education_helper stores the bike's
		// angle to measure turns from.
		if (!GameState.Player.help.mt01_first) {
			education = 1;
			GameState.Player.controlable = false;
			education_helper = GameState.Player.Hero_bike.movement_angle;
		}

		if (!GameState.Levels.last_mission) {

			GameState.Levels.clear_levels ();

			float FF = UnityEngine.Random.Range(0,4) * 90;

			if (start_cam_angle != _start_angle.random) {
				FF = int.Parse (start_cam_angle.ToString ().Replace ("deg", string.Empty));
			}

			GameState.cam_root_s.cam_2_angle (FF);
		}

	}

	public void add_coins () {
		if (education == 0) {
			// Five coins are placed one unit apart, from 7 units behind ground_build_x to 3
			// behind; none are placed while the tutorial runs.
			for(int i = 0; i < 5; i++) {
				Vector3 POS = quavevan.way_V3_by_X(GameState.Levels.ground_build_x - 7 + i);
				GameState.POOL.add_coin (POS, false);
				
				if (!GameState.Player.help.mt01_first) {
					// The first coin placed becomes the arrow target; an x below 1 is treated as
					// unset.
					if (first_skull.x < 1) {
						first_skull = POS;
					}
				}
			}
		}
	}

	/// <summary>
	/// This is the tutorial stage: 0 off, 1 turns, 2 a wait, 3 drift. Stages 4 to 9 then advance
	/// one step per ground load in Update before returning to 0.
	/// </summary>
	private int education;
	private int education_progress;
	private float education_helper;
	private float education_timeSC = 1;

	void update_education () {

		if (education == 1 ) {
			// Each change of more than 45 degrees from the stored angle counts as one turn and
			// becomes the new reference. Five turns finish this stage.
			if (Mathf.Abs (education_helper - GameState.Player.Hero_bike.movement_angle) > 45) {
				education_helper = GameState.Player.Hero_bike.movement_angle;
				education_progress ++;
			}

			if (education_progress > 1 & GameState.Player.Hero_bike.cur_movement_speed > 1f & !GameState.Player.Hero_bike.crashed()) {

				GameState.MenuUi.call_plane_girl_str("kiwi_mt01_turn", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				GameState.POOL.show_finger(false);
			}

			// When no turn has been made and the bike is within 4.5 of the upper water border or
			// 3.5 of the lower one, with the matching angle sign, time slows by 3 per second
			// toward 0 and the prompt shows. Otherwise time recovers at the same rate.
			if (education_progress < 1 &
			    (GameState.Player.HeroBikeT.position.z > GameState.Levels.water_border_new - 4.5f & education_progress < 3 &
			 	GameState.Player.Hero_bike.movement_angle < 0)
			    |
			    (education_progress < 1 &
			    GameState.Player.HeroBikeT.position.z < -GameState.Levels.water_border_new + 3.5f &
			    GameState.Player.Hero_bike.movement_angle > 0))
			 {
				education_timeSC = Mathf.Clamp (education_timeSC - Time.unscaledDeltaTime * 3,0f, 1f);
				GameState.MenuUi.call_plane_girl_str("kiwi_mt01_turn", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				GameState.POOL.show_finger(false);
			} else {
				education_timeSC = Mathf.Clamp (education_timeSC + Time.unscaledDeltaTime * 3,0f, 1f);
			}

			// Dropping below speed 1 resets the turn count, reference angle and time scale.
			if ( GameState.Player.Hero_bike.cur_movement_speed < 1f ) {
				education_progress = 0;
				education_helper = GameState.Player.Hero_bike.movement_angle;
				education_timeSC = 1f;
			}

			// Control is given only when the scale reaches exactly 0.
			if (education_timeSC == 0f) {
				GameState.Player.controlable = true;
			}

			if (education_progress == 5) {
				education = 2;
				education_progress = 0;
				education_helper = 0f;
				education_timeSC = 1f;

				GameState.POOL.hide_finger();
				GameState.Audio.play(GameState.Audio.GUI.crown_plus);
				GameState.MenuUi.call_plane_girl_str("kiwi_mt01_turn_fin", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
			}

			// The time scale is written on every stage 1 frame, and it is restored to 1 on the
			// frame the stage ends.
			Time.timeScale = education_timeSC;
		}

		if (education == 2) {
			// Stage 2 waits more than 2 s of scaled time, with the bike uncrashed and faster than
			// 2, before asking for a drift.
			education_helper += Time.deltaTime;
			if (education_helper > 2f & !GameState.Player.Hero_bike.crashed() & GameState.Player.Hero_bike.cur_movement_speed > 2f) {
				education = 3;
				education_progress = 0;
				education_helper = 0f;
				education_timeSC = 1f;

				GameState.MenuUi.call_plane_girl_str ("kiwi_mt01_drift", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				GameState.Player.help.mt01_drift = true;
			}
		}

		if (education == 3) {
			if (!GameState.Player.Hero_bike.crashed() & GameState.Player.Hero_bike.cur_movement_speed > 3f) {

				GameState.POOL.show_finger(true);
			
				// Holding a drift above 1 accumulates time, and more than 2 s ends the stage,
				// while letting go resets it. The finger hint's timer is pinned at 0.5 whenever it
				// is between 0.175 and 0.85.
				if (GameState.Player.Hero_bike.drift_hold > 1) {
					education_helper += Time.deltaTime;

					GameState.MenuUi.call_plane_girl_str ("kiwi_mt01_drift_hold", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);

					if (GameState.POOL.finger_sc.timer > 0.175f & GameState.POOL.finger_sc.timer < 0.85f) {
						GameState.POOL.finger_sc.timer = 0.5f;
					}

					if (education_helper > 2) {
						GameState.MenuUi.call_plane_girl_str ("kiwi_mt01_drift_fin", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
						education = 4;
						education_progress = 0;
						education_helper = 0f;
						education_timeSC = 1f;
						GameState.POOL.hide_finger ();
						GameState.Audio.play (GameState.Audio.GUI.crown_plus);
					}

				} else {
					education_helper = 0f;
					GameState.MenuUi.call_plane_girl_str ("kiwi_mt01_drift", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				}

			} else {
				GameState.POOL.hide_finger ();
			}
		}



	}

	Vector3 first_skull;

	// Update is called once per frame
	void Update () {

		if (education > 0 & !GameState.MenuUi.pause) {
			update_education ();
		}

		// The arrow appears once the bike is within 8 units of the first coin, and setting
		// mt01_first stops this check from repeating.
		if (GameState.Player && first_skull.x > 1 && !GameState.Player.help.mt01_first) {
			if (GameState.Player.HeroBikeT) {
				Vector3 V3 = GameState.Player.HeroBikeT.position;
				if (V3.x + 8f > first_skull.x) {
					GameState.POOL.get_help_arrow (first_skull, new Vector3 (0f, 0.5f, 0f), null);
					GameState.Player.help.mt01_first = true;
					GameState.MenuUi.slomo_timer = 1f;
					GameState.MenuUi.call_plane_girl_str("kiwi_mt01_first", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
				}
			}
		}
		

		if (GameState.cam_root) {
			if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x &
		    GameState.Levels.Load_List.Count == 0) {
				if (ground_count > 0) {

					// Stage 9 ends the tutorial on the next ground load, so later loads count down
					// ground_count.
					if (education == 9) {
						education = 0;
					}

					// Stages 5 and 6 load a random land ground instead of the tutorial ground. The
					// checks run from 8 down to 4, so each load advances at most one stage.
					if (education > 0) {
						if (education != 5 & education != 6) {
							GameState.Levels.Load_List.Add(education_land);
						}

						if (education == 8) {
							education = 9;
							GameState.MenuUi.call_plane_girl_str ("kiwi_mt01_airbox", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
							// The shield airbox goes 13 units ahead of the camera, and a plane
							// shadow goes 5 ahead at a random angle.
							GameState.POOL.get_airbox(GameState.POOL.airbox.shield, new Vector3(GameState.cam_root.transform.position.x + 13f, 0f, 0f), false); 
							GameState.POOL.add_plane_shadow (new Vector3(GameState.cam_root.transform.position.x + 5f, 0f, 0f), UnityEngine.Random.Range (0, 360));
						}
						if (education == 7) {
							education = 8;
						}
						if (education == 6) {
							education = 7;
							GameState.Levels.Load_List.Add(GR_land[UnityEngine.Random.Range (0, GR_land.Length)]);
						}
						if (education == 5) {
							GameState.MenuUi.call_plane_girl_str ("kiwi_mt01_walls", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
							education = 6;
							GameState.Levels.Load_List.Add(GR_land[UnityEngine.Random.Range (0, GR_land.Length)]);
						}
						if (education == 4) {
							education = 5;
						}



					} else {
						// Regular loads use up ground_count; once it reaches 0, the next load
						// request starts the next mission instead.
						ground_count --;
						GameState.Levels.Load_List.Add(GR_land[UnityEngine.Random.Range (0, GR_land.Length)]);
					}
				} else {
					GameState.Levels.next_mission (false);
				}
			}
		}
	}
}
