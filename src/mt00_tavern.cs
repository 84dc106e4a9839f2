/*
 * Sets up the opening scene. On a fresh start it clears the levels, places the camera and queues
 * two starting grounds chosen by the start flags. On race starts it also adds an AI opponent,
 * crowd sound, start line and tribune. Update then drives the menus that follow: language, main
 * start, crown screen or shop. Once help_mission_progress is above zero, Update also runs a timed
 * scripted intro in help_mission_update, where hm_check_time fires each event on the frame its
 * moment is crossed.
 */
using UnityEngine;
using System.Collections.Generic;

public class mt00_tavern : MonoBehaviour {

	public GameObject GR_start;
	public GameObject GR_race_start;
	public GameObject GR_tavern;
	public GameObject GR_start_angar;
	public GameObject GR_take_off;

	public GameObject[] Taverns;

	private float x_offset;

	private float nui_timer;
	
	float X_start;
	
	float new_color;

	public GameObject opponent;

	/// <summary>
	/// menu_start becomes false when resuming the last mission, which skips level and camera setup
	/// here and the startup menu sequence in Update.
	/// </summary>
	private bool menu_start = true;
	
	private float open_shop_timer = 1f;
	
	private bool add_life;

	// Use this for initialization
	void Start () {

		if (GameState.Levels.last_mission) {
			menu_start = false;
		}

		if (menu_start) {
			// In a flight start, the camera sits at x = 4 with angle 0, and the start ground is
			// followed by the take-off ground.
			if (GameState.Levels.start_from_flight & !GameState.Levels.start_from_race & GameState.Player.help.main_game) {

				GameState.Levels.clear_levels ();

				x_offset = 3f;
				x_offset = 4f;

				GameState.cam_root_s.look_at_pos = new Vector3 (x_offset, 0f, 0f);
				GameState.cam_root_s.gameObject.transform.position = new Vector3 (x_offset, 0f, 0f);
				GameState.cam_root_s.CamPos = new Vector3 (x_offset, 0f, 0f);
				GameState.cam_root_s.pos_lerp = 0f;
				GameState.cam_root_s.look_at = my_camera._look_at.none;
				GameState.cam_root_s.cam_2_angle (0f);
				GameState.cam_root_s.hero_inert = 0f;
				
				GameState.Levels.Load_List.Add (GR_start);
				GameState.Levels.Load_List.Add (GR_take_off);

				GameState.Player.controlable = false;

				GameState.MenuUi.elements_close_all ();

			} else {
				GameState.Levels.clear_levels ();

				x_offset = 3f;
				// x_offset stays 3 only for a race start in the main game; every other case uses
				// 4.
				if (!GameState.Levels.start_from_race || !GameState.Player.help.main_game) {
					x_offset = 4f;
				}
				
				GameState.cam_root_s.look_at_pos = new Vector3 (x_offset, 0f, 0f);
				GameState.cam_root_s.gameObject.transform.position = new Vector3 (x_offset, 0f, 0f);
				GameState.cam_root_s.CamPos = new Vector3 (x_offset, 0f, 0f);
				GameState.cam_root_s.pos_lerp = 0f;
				GameState.cam_root_s.look_at = my_camera._look_at.none;

				// Outside the main game, the intro is prepared with the hell zone, the camera
				// turned 180 degrees, the help border type and the music stopped.
				if (GameState.Player.help.main_game) {
					GameState.cam_root_s.cam_2_angle (UnityEngine.Random.Range (0, 4) * 90);
				} else {
					GameState.Levels.switch_zone_type(levels.zones_types.hell);
					GameState.cam_root_s.cam_2_angle (180f);
					GameState.POOL.border_type = pool._border_type.help_start;
					GameState.Audio.MUSIC.play = false;
				}

				GameState.cam_root_s.hero_inert = 0f;
				// Two grounds are queued: race start twice for a race, start twice for a middle
				// start or the intro, and otherwise the hangar ground followed by start.
				if (GameState.Levels.start_from_race & GameState.Player.help.main_game) {
					GameState.Levels.Load_List.Add (GR_race_start);
					GameState.Levels.Load_List.Add (GR_race_start);
				} else if (GameState.Levels.start_from_middle || !GameState.Player.help.main_game) {
					GameState.Levels.Load_List.Add (GR_start);
					GameState.Levels.Load_List.Add (GR_start);
				} else {
					GameState.Levels.Load_List.Add (GR_start_angar);
					GameState.Levels.Load_List.Add (GR_start);
				}

				GameState.Player.controlable = false;

				GameState.MenuUi.elements_close_all ();
			}
		}
		
		// Race setup runs even when menu_start is false, using fixed positions of x = 6.5 for the
		// start line and x = 3 for the tribune.
		if (GameState.Levels.start_from_race & GameState.Player.help.main_game) {
			add_opponent ();
			GameState.Audio.play (GameState.Audio.RACE.crowd_start);
			GameState.Audio.next_cur_music ();
			GameState.Audio.MUSIC.play = false;
		
			GameState.POOL.race_start_line.active = true;
			GameState.POOL.race_start_line.transform.position = new Vector3 (6.5f, 0f, 0f);

			GameState.POOL.tribune.active = true;
			GameState.POOL.tribune.transform.position = new Vector3 (3f, 0f, 0f);
		} else {
			GameState.POOL.hide_maincontrol ();
		}

	}

	/// <summary>
	/// help_mission_time is the intro clock in unscaled seconds, so time scale changes do not stall
	/// it.
	/// </summary>
	internal int help_mission_progress;
	internal float help_mission_time;
	private float old_help_mission_time;
	private float bang_timer;
	
	void help_mission_update () {
		// Keeping the previous time lets hm_check_time detect the frame on which a given moment is
		// crossed.
		old_help_mission_time = help_mission_time;
		help_mission_time += Time.unscaledDeltaTime;

		// Until three taps are made, the clock is held at 4.2 s to wait for input, and a tap
		// before 2 s jumps it ahead to 2 s.
		if (help_mission_progress < 3 & help_mission_time > 4.2f) {
			help_mission_time = 4.2f;
		}

		if (help_mission_progress < 3 & Input.GetMouseButtonDown(0) & help_mission_time < 2f) {
			help_mission_time = 2f;
		}

		if (hm_check_time (2f)) {
			GameState.POOL.add_plane_shadow (GameState.cam_root.transform.position, 245f);
		}

		if (hm_check_time (3.5f)) {
			GameState.MenuUi.call_plane_girl_str ("kiwi_mt00_help_start1", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
		}

		if (hm_check_time (4f)) {
			GameState.MenuUi.elements.main_start[0].gameObject.active = true;
			GameState.MenuUi.elements.main_start[0].status = true;
		}

		// While the clock is held at 4.2, both old and new times equal 4.2, so this check stays
		// true. Each tap then counts as progress until the third one releases the hold.
		if (hm_check_time (4.2f) & Input.GetMouseButtonDown(0)) {
			help_mission_progress++;

			GameState.MenuUi.elements.main_start[0].press_this ();
			GameState.Audio.play (GameState.Audio.GUI.GUI_btn);

			if (help_mission_progress == 2) {
				GameState.MenuUi.call_plane_girl_str ("kiwi_mt00_help_start2", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.passion);
			}

			if (help_mission_progress == 3) {
				GameState.MenuUi.elements.main_start[0].status = false;
				GameState.MenuUi.clear_plane_girl ();
			}
		}

		if (hm_check_time (5f)) {
			GameState.POOL.add_plane_shadow (GameState.cam_root.transform.position, 45f);
		}

		// Sixteen rockets go out, one every 0.1 s from 4.5 s to 6.0 s, each stepping 0.5 back in x
		// and z from (8, 0, 4). The last, at i = 15, lands at (0.5, 0, -3.5).
		for (int i = 0; i < 16; i++) {
			if (hm_check_time (4.5f + i * 0.1f)) {
				GameState.POOL.add_kiwi_rockets (new Vector3(8f - i * 0.5f, 0f, 4f - i * 0.5f));
			}
		}
				
		if (hm_check_time (6.75f)) {
			GameState.cam_root.GetComponent<my_camera>().shake.phase = 1f;
		}
		
		// Between 7 and 9.5 s, explosions spawn at random gaps of 0.05 to 0.2 s. Each raises
		// new_color by 0.025 and shakes the camera; about a third add a second blast, and half of
		// those raise bang_count by 3.
		if (help_mission_time > 7f & help_mission_time < 9.5f) {
			bang_timer -= Time.unscaledDeltaTime;
			if (bang_timer < 0f) {
				new_color += 0.025f;
				bang_timer = UnityEngine.Random.Range(0.05f, 0.2f);
				GameState.POOL.add_bang_decor(new Vector3(UnityEngine.Random.Range(5f, 9f), UnityEngine.Random.Range(0f, 4f), UnityEngine.Random.Range(-3f, 3f)));
				GameState.cam_root.GetComponent<my_camera>().shake.phase = UnityEngine.Random.Range(0.5f, 1f);
				if (UnityEngine.Random.Range(0, 3) == 0) {
					if (UnityEngine.Random.Range(0, 2) == 0) {
						GameState.Audio.bang_count+=3;
					}
					GameState.POOL.add_bang_decor(new Vector3(UnityEngine.Random.Range(6f, 8f), UnityEngine.Random.Range(1f, 4f), UnityEngine.Random.Range(-1.5f, 1.5f)));
				}
			}
		}
		
		if (hm_check_time (7f)) {
			GameState.POOL.help_HR_grave_anim ["Take 001"].speed = 1f;
			GameState.POOL.help_HR_grave_anim.Play ();
		}
		
		if (hm_check_time (9.5f)) {
			
			GameState.POOL.help_HR_grave_dead.active = true;
			
			GameState.Player.HeroBikeT.position = new Vector3 (1f, 0, -2f);
			GameState.POOL.crash_walls_point (new Vector3(), 210f);
			
			// new_color jumps to 20 here. From 9.5 s on it is clamped to at most 0.85 and fades by
			// 0.3 per second, reaching 0 about 2.8 s later.
			new_color = 20f;
		}
		
		if (hm_check_time (10f)) {
			GameState.Audio.play_music (GameState.Audio.MUSIC.all_music [3], true);
		}
		
		if (help_mission_time > 9.5f) {
			new_color = Mathf.Clamp (new_color - Time.unscaledDeltaTime * 0.3f, 0f, 0.85f);
		}
		
		// Red is 1.2 times new_color, so at 0.85 the tint is (1.02, 0.85, 0, 1).
		GameState.POOL.help_HR_grave_screen.material.SetColor ("_TintColor", new Color (new_color * 1.2f, new_color, 0f, 1f));
		
		if (hm_check_time (12f)) {
			GameState.MenuUi.call_plane_girl_str ("kiwi_mt00_help_start3", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
		}

		if (hm_check_time (13f)) {
			GameState.POOL.help_maincontrol.active = true;
			GameState.POOL.add_miss_point (GameState.Player.HeroBikeT.position + new Vector3 (0f, 0f, -0.5f));
			GameState.POOL.show_finger (false);
		}
		
		// After 13.5 s, any click ends the intro by leaving the tavern and opening the game UI.
		if (help_mission_time > 13.5f & Input.GetMouseButtonDown (0)) {
			GameState.Player.leave_tavern ();
			GameState.MenuUi.clear_plane_girl ();
			GameState.MenuUi.open_game ();
			GameState.POOL.hide_finger ();
		}
	}

	/// <summary>
	/// Returns true when the clock moves from at or before time to at or after it; for example, old
	/// 3.9 and new 4.05 fires for 4. It also holds on frames where both values equal time.
	/// </summary>
	internal bool hm_check_time ( float time ) {
		if (old_help_mission_time <= time & help_mission_time >= time) {
			return true;
		} else {
			return false;
		}
	}

	// Update is called once per frame
	void Update () {
		GameState.Player.help.language = true;

		if (help_mission_progress > 0) {
			help_mission_update ();
		}
		
		// A starting life is placed at the bike once, and add_life keeps it from repeating.
		if (GameState.Levels.start_with_life & !GameState.Levels.start_from_race & !add_life & GameState.Player.help.main_game) {
			GameState.POOL.add_life (GameState.Player.HeroBikeT.position);
			add_life = true;
		}

		// A new-NPC start stops all pooled sounds, announces the skin, opens the shop and disables
		// this component, which ends its Update.
		if (menu_start & GameState.Levels.start_from_new_npc & GameState.Player.help.language) {
			List<string> SS = new List<string>();
			
			foreach (AudioSource A in GameState.POOL.audio_src) {
				A.Stop ();
			}
			GameState.Audio.play (GameState.Audio.GUI.open_new_crown);
			SS.Add("kiwi_new_skin_available");
			
			GameState.MenuUi.call_plane_girl (SS, NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);

			GameState.MenuUi.open_shop ();
			this.enabled = false;
		}

		// nui_timer runs from 0 to 1 over half a second. The menus gated on nui_timer == 0 can
		// open only on the first pass.
		if (nui_timer < 1 & menu_start) {
			if (!GameState.Player.help.language & nui_timer == 0) {
                GameState.Localization.set_systemLanguage();
                Debug.Log ("Update-open_lang");
				GameState.MenuUi.open_lang ();
			}
			if (GameState.Player.help.language & !GameState.Player.help.main_start & nui_timer == 0) {
				GameState.MenuUi.open_main_start ();
			}
			nui_timer = Mathf.Clamp01 (nui_timer + Time.deltaTime * 2);
			if (nui_timer == 1 & GameState.Player.help.language & GameState.Player.help.main_start) {

				if (!GameState.Levels.start_from_new_npc) {

					bool ff = false;
					// i is one past the last active upgrade. With upgrades 0 and 1 active, i = 2,
					// so a decoded crown count of 2 passes because 1 < 2, provided an upgrade
					// exists after index 1.
					if (GameState.Player.help.crown_screen) {
						int i = 0;
						for (int I = 0; I < GameState.Player.crown_UPG.Length; I++) {
							if (GameState.Player.crown_UPG [I].status) {
								i = I + 1;
							}
						}
						
						if (i - 1 < quavevan.decod (GameState.Player.crown_count) & i < GameState.Player.crown_UPG.Length) {
							ff = true;
						}

					}

					// The crown screen opens if it has never been shown or the check above passed;
					// otherwise the menu is opened automatically.
					if (!GameState.Player.help.crown_screen | ff) {
						GameState.MenuUi.open_crown_screen ();
					} else {
						
						GameState.MenuUi.auto_open_menu();
					}	
				}

				this.enabled = false;
			}
			// If either menu is still pending, the timer jumps to 1, so this block stops running
			// on later frames.
			if (!GameState.Player.help.language | !GameState.Player.help.main_start) {
				nui_timer = 1;
			}
		}

	}

	/// <summary>
	/// When start_from_race_npc is 0, get_race_opponent runs first, then the skin at that index is
	/// spawned at (4, 0, 2).
	/// </summary>
	private void add_opponent () {

		if (GameState.Levels.start_from_race_npc == 0) {
			GameState.Player.get_race_opponent ();
		}
		GameObject skin = GameState.Player.skins_SHOP [GameState.Levels.start_from_race_npc].GO;

		Vector3 pos = new Vector3 (4f, 0f, 2f);
		// On river zones the opponent starts 0.5 lower.
		if (GameState.Levels.cur_zone_type == levels.zones_types.river) {
			pos -= new Vector3 (0f, 0.5f, 0f);
		}
		GameObject A = (GameObject)Instantiate(skin, pos, Quaternion.identity);
		biker BK = A.GetComponent<biker>();
		
		// The opponent is listed among the player's bikers with the AI flag set, and the spawned
		// object is kept in opponent.
		player._bikers BS = new player._bikers();
		BS.GO = A;
		BS.AI = true;
		BS.crash_timer = 0f;
		GameState.Player.bikers.Add(BS);

		opponent = A;
	

		GameObject bikeO = null;

		// Ground materials 0, 1, 2 and 4 take the ground vehicle, 3 takes water and 5 takes air. A
		// biker's own special vehicle is preferred over the shared default.
		if (GameState.Levels.cur_zone_Ground_Mat == 0 |
		    GameState.Levels.cur_zone_Ground_Mat == 1 |
		    GameState.Levels.cur_zone_Ground_Mat == 2 |
		    GameState.Levels.cur_zone_Ground_Mat == 4) {

			if (BK.special_transport.ground) {
				bikeO = BK.special_transport.ground;
			} else {
				bikeO = GameState.InstanceContent.transport.bike;
			}
		}

		if (GameState.Levels.cur_zone_Ground_Mat == 3 ) {
			if (BK.special_transport.water) {
				bikeO = BK.special_transport.water;
			} else {
				bikeO = GameState.InstanceContent.transport.boat;
			}
		}
		
		if (GameState.Levels.cur_zone_Ground_Mat == 5) {
			if (BK.special_transport.air) {
				bikeO = BK.special_transport.air;
			} else {
				bikeO = GameState.InstanceContent.transport.plane;
			}
		}
		
		
		GameObject bikeT = (GameObject)Instantiate(bikeO, pos, Quaternion.identity);
		BK.bike = bikeT;

		// The vehicle is spawned at the same spot and assigned, and the biker is set to ride it
		// before biker2bike runs.
		BK.biker_do = biker._biker_do.ride_bike;
		BK.biker2bike();

	}
}
