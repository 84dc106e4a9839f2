using UnityEngine;

/// <summary>
/// Route mission with a turn and drift tutorial on the first run, then random land pieces up to
/// ground_count.
/// </summary>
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

		if (!_S.PL.help.mt01_first) {
			education = 1;
			_S.PL.controlable = false;
			// The turning stage counts a turn each time the movement angle changes by more than 45
			// degrees from this reference.
			education_helper = _S.PL.Hero_bike.movement_angle;
		}

		if (!_S.LVLS.last_mission) {

			_S.LVLS.clear_levels ();

			float FF = UnityEngine.Random.Range(0,4) * 90;

			if (start_cam_angle != _start_angle.random) {
				FF = int.Parse (start_cam_angle.ToString ().Replace ("deg", string.Empty));
			}

			_S.cam_root_s.cam_2_angle (FF);
		}

	}

	public void add_coins () {
		if (education == 0) {
			for(int i = 0; i < 5; i++) {
				// Five coins, one unit apart, starting 7 units behind the built edge; the first of
				// them is kept as the position for the skull hint.
				Vector3 POS = quavevan.way_V3_by_X(_S.LVLS.ground_build_x - 7 + i);
				_S.POOL.add_coin (POS, false);
				
				if (!_S.PL.help.mt01_first) {
					if (first_skull.x < 1) {
						first_skull = POS;
					}
				}
			}
		}
	}

	private int education;
	private int education_progress;
	private float education_helper;
	private float education_timeSC = 1;

	void update_education () {

		if (education == 1 ) {
			if (Mathf.Abs (education_helper - _S.PL.Hero_bike.movement_angle) > 45) {
				education_helper = _S.PL.Hero_bike.movement_angle;
				education_progress ++;
			}

			if (education_progress > 1 & _S.PL.Hero_bike.cur_movement_speed > 1f & !_S.PL.Hero_bike.crashed()) {

				_S.NUI.call_plane_girl_str("kiwi_mt01_turn", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				_S.POOL.show_finger(false);
			}

			// Near either water border while still heading toward it, time slows down to a stop
			// and the hint is shown; the time scale returns to 1 once this is no longer the case.
			if (education_progress < 1 &
			    (_S.PL.HeroBikeT.position.z > _S.LVLS.water_border_new - 4.5f & education_progress < 3 &
			 	_S.PL.Hero_bike.movement_angle < 0)
			    |
			    (education_progress < 1 &
			    _S.PL.HeroBikeT.position.z < -_S.LVLS.water_border_new + 3.5f &
			    _S.PL.Hero_bike.movement_angle > 0))
			 {
				education_timeSC = Mathf.Clamp (education_timeSC - Time.unscaledDeltaTime * 3,0f, 1f);
				_S.NUI.call_plane_girl_str("kiwi_mt01_turn", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				_S.POOL.show_finger(false);
			} else {
				education_timeSC = Mathf.Clamp (education_timeSC + Time.unscaledDeltaTime * 3,0f, 1f);
			}

			// Stopping resets the turn count, so the five turns must be made while moving.
			if ( _S.PL.Hero_bike.cur_movement_speed < 1f ) {
				education_progress = 0;
				education_helper = _S.PL.Hero_bike.movement_angle;
				education_timeSC = 1f;
			}

			// Control is given only once the slowdown has reached a full stop, that is, when the
			// hint forced the player to react.
			if (education_timeSC == 0f) {
				_S.PL.controlable = true;
			}

			if (education_progress == 5) {
				education = 2;
				education_progress = 0;
				education_helper = 0f;
				education_timeSC = 1f;

				_S.POOL.hide_finger();
				_S.AU.play(_S.AU.GUI.crown_plus);
				_S.NUI.call_plane_girl_str("kiwi_mt01_turn_fin", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
			}

			// Changes the global time scale for the whole game, not just this script.
			Time.timeScale = education_timeSC;
		}

		if (education == 2) {
			education_helper += Time.deltaTime;
			if (education_helper > 2f & !_S.PL.Hero_bike.crashed() & _S.PL.Hero_bike.cur_movement_speed > 2f) {
				education = 3;
				education_progress = 0;
				education_helper = 0f;
				education_timeSC = 1f;

				_S.NUI.call_plane_girl_str ("kiwi_mt01_drift", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				_S.PL.help.mt01_drift = true;
			}
		}

		if (education == 3) {
			if (!_S.PL.Hero_bike.crashed() & _S.PL.Hero_bike.cur_movement_speed > 3f) {

				_S.POOL.show_finger(true);
			
				if (_S.PL.Hero_bike.drift_hold > 1) {
					education_helper += Time.deltaTime;

					_S.NUI.call_plane_girl_str ("kiwi_mt01_drift_hold", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);

					// The finger hint animation is held near its middle while the drift is held.
					if (_S.POOL.finger_sc.timer > 0.175f & _S.POOL.finger_sc.timer < 0.85f) {
						_S.POOL.finger_sc.timer = 0.5f;
					}

					if (education_helper > 2) {
						_S.NUI.call_plane_girl_str ("kiwi_mt01_drift_fin", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
						education = 4;
						education_progress = 0;
						education_helper = 0f;
						education_timeSC = 1f;
						_S.POOL.hide_finger ();
						_S.AU.play (_S.AU.GUI.crown_plus);
					}

				} else {
					education_helper = 0f;
					_S.NUI.call_plane_girl_str ("kiwi_mt01_drift", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
				}

			} else {
				_S.POOL.hide_finger ();
			}
		}



	}

	Vector3 first_skull;

	// Update is called once per frame
	void Update () {

		if (education > 0 & !_S.NUI.pause) {
			update_education ();
		}

		if (_S.PL && first_skull.x > 1 && !_S.PL.help.mt01_first) {
			if (_S.PL.HeroBikeT) {
				Vector3 V3 = _S.PL.HeroBikeT.position;
				if (V3.x + 8f > first_skull.x) {
					_S.POOL.get_help_arrow (first_skull, new Vector3 (0f, 0.5f, 0f), null);
					_S.PL.help.mt01_first = true;
					_S.NUI.slomo_timer = 1f;
					_S.NUI.call_plane_girl_str("kiwi_mt01_first", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
				}
			}
		}
		

		if (_S.cam_root) {
			// Loads a new piece only when the camera is near the built edge and the load queue is
			// empty.
			if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x &
		    _S.LVLS.Load_List.Count == 0) {
				if (ground_count > 0) {

					// Stages 4 to 9 advance one loaded piece at a time; the education piece is not
					// loaded at stages 5 and 6, which use random land instead, and at 9 the normal
					// route begins.
					if (education == 9) {
						education = 0;
					}

					if (education > 0) {
						if (education != 5 & education != 6) {
							_S.LVLS.Load_List.Add(education_land);
						}

						if (education == 8) {
							education = 9;
							_S.NUI.call_plane_girl_str ("kiwi_mt01_airbox", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
							_S.POOL.get_airbox(_S.POOL.airbox.shield, new Vector3(_S.cam_root.transform.position.x + 13f, 0f, 0f), false); 
							_S.POOL.add_plane_shadow (new Vector3(_S.cam_root.transform.position.x + 5f, 0f, 0f), UnityEngine.Random.Range (0, 360));
						}
						if (education == 7) {
							education = 8;
						}
						if (education == 6) {
							education = 7;
							_S.LVLS.Load_List.Add(GR_land[UnityEngine.Random.Range (0, GR_land.Length)]);
						}
						if (education == 5) {
							_S.NUI.call_plane_girl_str ("kiwi_mt01_walls", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
							education = 6;
							_S.LVLS.Load_List.Add(GR_land[UnityEngine.Random.Range (0, GR_land.Length)]);
						}
						if (education == 4) {
							education = 5;
						}



					} else {
						ground_count --;
						_S.LVLS.Load_List.Add(GR_land[UnityEngine.Random.Range (0, GR_land.Length)]);
					}
				} else {
					_S.LVLS.next_mission (false);
				}
			}
		}
	}
}
