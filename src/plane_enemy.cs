/*
 * Runs an enemy plane whose engines the player shoots out. OnEnable resets state and picks the
 * engine layout and cannon burst from the player's plane level. Each frame it checks a target
 * window in front of the hero bike, which raises the turret and makes engines hittable by pooled
 * plane shots. Surviving engines fire bursts. When none remain, it prepares a photo, trails smoke,
 * sets the flight mission's boss crash and fades the engine loop.
 */
using UnityEngine;

public class plane_enemy : MonoBehaviour {
	public AudioSource ASplaneLoop;
	private float dead_timer = 1f;
	public float turrel_timer;
	public float turrel_ang = 0;
	public float turrel_ang_go;

	public Transform turrel;
	public Transform canon;
	public bool shot_enable = false;
	private float canon_culldown = 0;
	public ParticleSystem canonPS;

	public _engine[] engines;
	
	/// <summary>
	/// life is the hit count left before the engine blows. hit tints the red channel and decays
	/// back to 1.
	/// </summary>
	[System.Serializable]	public class _engine {
		public GameObject en_GO;
		public Transform vint;
		internal int life;
		public MeshRenderer MR;
		public float hit = 1f;
		public ParticleSystem PS;
	}
	
	void OnEnable() {
		ASplaneLoop.volume = 0;
		transform.localScale = new Vector3(1f,1f,1f);
		transform.eulerAngles = new Vector3();
		canon_max_culldown = 1f;
		canon_bullets_max = 3;
		if (GameState.Player) {
			// Player plane level maps to burst size and cooldown: 0 or 1 gives 1 shot and 1.375 s,
			// 2 and 3 give 2 or 3 shots and 1.35 s, 4 gives 4 shots and 1.375 s, and 5 or more
			// gives 5 shots and 1.4 s. Without a player it stays 3 shots and 1 s.
			int plane = (int)GameState.Player.get_lvl_plane();
			if (plane < 4) {
				canon_bullets_max = plane;
				if (canon_bullets_max < 1) {
					canon_bullets_max = 1;
				}
				canon_max_culldown = 1.35f;
			}
			if (plane < 2) {
				if (canon_bullets_max < 1) {
					canon_bullets_max = 1;
				}
				canon_max_culldown = 1.375f;
			}
			if (plane >= 4) {
				canon_bullets_max = 4;
				canon_max_culldown = 1.375f;
			}
			if (plane >= 5) {
				canon_bullets_max = 5;
				canon_max_culldown = 1.4f;
			}
			// Needs six engines. Levels 0 and 1 use engines 1 and 4, level 2 uses 0, 2, 3 and 5,
			// and level 3 or more uses all six.
			for (int i=0; i<6; i++) {
				engines[i].life = 20;
				engines[i].hit = 1f;
				engines[i].PS.emissionRate = 0;
				engines[i].vint.gameObject.SetActive(true);
				engines[i].en_GO.SetActive(false);
				if (i == 0 || i == 5) {
					if (plane > 1) {
						engines[i].en_GO.SetActive(true);
					}
				}
				if (i == 1 || i == 4) {
					if (plane != 2) {
						engines[i].en_GO.SetActive(true);
					}
				}
				if (i == 3 || i == 2) {
					if (plane > 1) {
						engines[i].en_GO.SetActive(true);
					}
				}
			}
		}
		dead_timer = 1f;
		turrel_timer  = -1;
		turrel.localEulerAngles = new Vector3(-90,0,0);
		turrel_ang = 0;
		turrel_ang_go = -90;
		canon.localScale = new Vector3(1,0,1);
		transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate = 0;
		canonPS.Clear();
		canonPS.enableEmission = false;
		canon_culldown = 0f;
		canon_bullets_cur = canon_bullets_max;
	}
	
	void Update() {
		ASplaneLoop.pitch = Time.timeScale;
		control_engines();
	}
	float canon_max_culldown = 1f;
	int canon_bullets_max = 3;
	int canon_bullets_cur = 3;
	private void control_engines() {
		string target_tag = "Untagged";
		// Engines are targetable only while the plane is at bike height and within 10 units ahead
		// of the hero bike in x.
		if (transform.position.y > -0.5f &
		    transform.position.y < 1.05f &
		    transform.position.x - 10 < GameState.Player.HeroBikeT.position.x &
		    transform.position.x > GameState.Player.HeroBikeT.position.x) {
			target_tag = "ene_target";
			// turrel_timer runs from -1 to 4. Between 0 and 1 it extends the cannon, and between 3
			// and 4 it brings it to full fire. Without shot_enable it settles at 2.5: visible but
			// not firing.
			if (shot_enable) {
				turrel_timer = Mathf.Clamp(turrel_timer+Time.deltaTime*5f,-1,4);
			} else {
				if (turrel_timer > 2.5f) {
					turrel_timer = Mathf.Clamp(turrel_timer-Time.deltaTime*5f,2.5f,4);
				} else {
					turrel_timer = Mathf.Clamp(turrel_timer+Time.deltaTime*5f,-1,2.5f);
				}
			}
		} else {
			turrel_timer = Mathf.Clamp(turrel_timer-Time.deltaTime*5f,-1,4);
		}
		float canon_show = Mathf.Clamp01(turrel_timer-0);
		float canon_fire = Mathf.Clamp01(turrel_timer-3);
		
		turrel_ang = 0f;
		if (canon_fire > 0) {
			turrel_ang = (float)(Mathf.Atan2(turrel.position.x - GameState.Player.HeroBikeT.position.x, turrel.position.z - GameState.Player.HeroBikeT.position.z)*Mathf.Rad2Deg)-90;
		}
		int live = 0;
		foreach (_engine engine in engines) {
			// Inactive engines are skipped and do not count toward live.
			if (!engine.en_GO.activeSelf) continue;
			// все еще летает.
			if (engine.vint.gameObject.activeSelf) {
				engine.vint.tag = target_tag;
				engine.vint.localEulerAngles = new Vector3(0,-90,Mathf.Repeat(Time.time*1000,360f));
				if (engine.hit > 1) {
					engine.hit -= Time.deltaTime*35;
					if (engine.hit < 1) {
						engine.hit =1;
					}
				}
				if (target_tag == "ene_target") {
					foreach (Transform bullet in GameState.POOL.plane_shot_root) {
						if (bullet.gameObject.activeSelf) {
							if ((GameState.Player.temp_hotkeys && Input.GetKeyDown(KeyCode.Backspace)) == true) {
								engine.life = 0; engine.hit = 10;
								bullet.gameObject.SetActive(false);
								GameState.POOL.add_hit_obstacle(engine.en_GO.transform.position);
							}
							// A hit is horizontal distance under 0.8 with a 0.5 x offset. Each hit
							// removes one life and raises the sound pitch by 0.05 per life lost.
							Vector2 dir = new Vector2(engine.en_GO.transform.position.x - bullet.position.x - 0.5f, engine.en_GO.transform.position.z - bullet.position.z) ;
							if (dir.magnitude < 0.8f) {
								engine.hit = 10;
								bullet.gameObject.SetActive(false);
								engine.life--;
								GameState.Audio.play_speed(GameState.Audio.PLANE.ene_hit, 1f+(20-engine.life)*0.05f);
								GameState.POOL.add_hit_obstacle(engine.en_GO.transform.position);
							}
						}
					}
				}
				
				// Hiding the propeller drops this engine from later frames, so it explodes and
				// scores once.
				if (engine.life<1) {
					quavevan.add_cur_score("bang_plane_motor");
					engine.vint.gameObject.SetActive(false);
					GameState.POOL.add_bang(engine.en_GO.transform.position, true, false);
					engine.hit = 3;
					engine.PS.emissionRate = 25;
				} else {
					live++;
				}
				engine.MR.material.SetColor("_TintColor", new Color(engine.hit,1,1));
			}
		}
		if (live == 0) {
			// dead_timer equals 1 only on the first frame with no engines left. It then runs out
			// over 3 s, after which smoke stops.
			if (dead_timer == 1f) { // первый выстрел на отлет.
				GameState.PhotoCam.prepare_shot("plane");
			}
			if (dead_timer > 0) {
				dead_timer -= Time.deltaTime/3;
			} else {
				foreach (_engine engine in engines) {
					engine.PS.emissionRate = 0;
				}
			}
		} else {
			// Shots wait for 2 s of full fire, then come 0.2 s apart until the burst empties,
			// followed by the longer cooldown. Resetting the timer to 3.5 means each shot needs
			// about 0.1 s of climbing back to 4.
			if (canon_fire < 0.1f) {
				canon_culldown = 2f;
			}
			canon_culldown -= Time.deltaTime;
			if (canon_culldown < 0 && canon_fire == 1f) {
				turrel_timer = 3.5f;
				canon_bullets_cur--;
				if (canon_bullets_cur <= 0) {
					canon_culldown = canon_max_culldown;
					canon_bullets_cur = canon_bullets_max;
				} else {
					canon_culldown = 0.2f;
				}
				canonPS.Emit(1);
				GameState.Audio.play_volume_speed(GameState.Audio.PLANE.ene_shot, 0.85f, 0.5f+UnityEngine.Random.Range(0f, 0.2f));
			}
			turrel_ang_go = Mathf.Lerp(turrel_ang_go, turrel_ang, Time.deltaTime*5);
			turrel.localEulerAngles = new Vector3(-90, turrel_ang_go,0);
			canon.localScale = new Vector3(1,canon_show,1);
		}
		// Sets boss_crash once, only while it is not yet positive.
		if ((live == 0) && GameState.Levels && GameState.Levels.current_mission &&  GameState.Levels.current_mission.GetComponent<mt10_flight>() && (GameState.Levels.current_mission.GetComponent<mt10_flight>().boss_crash <=0)) {
			GameState.Levels.current_mission.GetComponent<mt10_flight>().boss_crash = 0.01f; // минимальный чтоб кусок полета выполнил обработку перед эндом
		}
		// вычисляю громкость движка ил хелина.
		if (GameState.cam_root) {
			float vol_k = 0f;
			if (live > 0 && transform.position.z > -5 && transform.position.z < 5) {
				// Volume falls linearly with x distance from the camera and reaches 0 at about
				// 13.3 units. It is eased toward the target at rate 2 per second.
				vol_k = Mathf.Clamp01(1f - Mathf.Abs(transform.position.x - GameState.cam_root.transform.position.x)*0.075f);
			}
			if (!GameState.Player.enable_sound) {
				vol_k = 0;
				ASplaneLoop.volume = 0;
			}
			ASplaneLoop.volume = Mathf.Lerp(ASplaneLoop.volume, vol_k, Time.deltaTime*2f);
		}
	}
	
}
