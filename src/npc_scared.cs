/*
 * Drives a fleeing NPC drawn as a sprite sheet that faces the camera. Each LateUpdate first runs
 * the behaviour step and then picks the sprite frame from the view angle and walk phase. While
 * running, it steers along path waypoints with five persecutors lined up behind it and scores each
 * one that dies. When none are left it bumps the save-the-fugitives mission counter and hops for
 * joy, then stands. It deactivates once it falls 15 units behind the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class npc_scared : MonoBehaviour {
	public Transform mesh;
	public GameObject shadow;
	// тут текстур просто...
	// анимация через экран)


	int uvAnimationTileX = 6; //Here you can type how many Tile in the x axis your texture has
	/// <summary>
	/// The sheet is a 6x5 grid of 30 frames. A row is one view direction, 0..4 after mirroring.
	/// Columns 0..3 are walk frames, 4 is standing and 5 is the joy hop.
	/// </summary>
	int uvAnimationTileY = 5; //Here you can type how many Tile in the y axis  your texture has
	float frame = 1f; //set the frame you want your animation to start from 
	internal Renderer  RenderM;
	float walk_phase = 0f;
	/// <summary>
	/// Running indexes entries 0..4, each with an npc_life, so the list needs at least five such
	/// objects.
	/// </summary>
	public List<GameObject> persecutors = new List<GameObject>(); // то кого мы ведем за собой
	Vector3 start_scale;

	// поведение npc
	// иногда смущается.
	// движется вслед если проехать.
	// движется в нужную сторону, может меняет стороны некоторые.
	public enum _npc_do {stay,run_top,run_bottom,gladness}	public _npc_do npc_do ;

	
	internal Vector3 walk_point = new Vector3();
	internal bool near_hero = true;
	internal	float gladness_timer = 0f;
	
	void Awake() {
		RenderM = mesh.GetComponent<Renderer>();
	}
	
	void Start () {
		walk_phase = Random.Range(0f,4f);
		walk_point = transform.position;
		start_scale = mesh.localScale;
	}
	/// <summary>
	/// Starts at 0, so on the first running frame the alive count of 5 differs from it. The kill
	/// loop then runs zero times and no score is given.
	/// </summary>
	internal int old_skeleton_count;
	void LateUpdate () {
		control_move();
		control_mesh();
		Vector3 cp = GameState.cam_root.transform.position;
		if (cp.x - 15 > transform.position.x) {
			gameObject.SetActive(false);
		}
	}
	
	void control_move() {
		if (npc_do == _npc_do.gladness) {
			// The timer advances 500 units per second and is read as degrees, so one sine period
			// lasts 0.72 s. The negative half is clamped to 0 with the standing frame. At 1080,
			// three hops (about 2.16 s), it stands again.
			gladness_timer += Time.deltaTime*500f;
			float add_pos = Mathf.Sin(gladness_timer/180*Mathf.PI);
			walk_phase = 5;
			if (add_pos < 0) {
				add_pos = 0;
				walk_phase = 4;
			}
			if (GameState.Levels.cur_zone_type != levels.zones_types.river) {
				mesh.localPosition = new Vector3(0,0.52f+0.75f*add_pos,0);
			} else {
				mesh.localPosition = new Vector3(0,0.75f*add_pos,0);
			}
			if (gladness_timer > 1080) {
				npc_do = _npc_do.stay;
				mesh.localPosition = new Vector3(0,0.52f,0);
			}
		}
		if (npc_do == _npc_do.stay) {
			walk_phase = 4;
		}


		if (npc_do == _npc_do.run_bottom || npc_do == _npc_do.run_top) {
			int cur_skeleton_count = 5;
			for (int i=0; i<5; i++) {
				if (persecutors[i].GetComponent<npc_life>().life <= 0) {
					cur_skeleton_count--;
				}
			}
			if (old_skeleton_count != cur_skeleton_count) {
				// Only all five dying within the same frame counts as the combo. Otherwise each
				// skeleton lost since the last frame scores once.
				if (old_skeleton_count == 5 && cur_skeleton_count == 0) {
					// комбо и благодарность)
					quavevan.add_cur_score("strike");
					GameState.Audio.play_rnd(GameState.Audio.SPECIAL.kill_skelet_combo);
					GameState.Audio.play_rnd(GameState.Audio.SPECIAL.forgitive_gladness);
				} else {
					for (int i=0;i<(old_skeleton_count - cur_skeleton_count); i++) {
						quavevan.add_cur_score("kill_simple_skeleton");
					}
					if (cur_skeleton_count == 0) {
						// одинокое спасение)
						GameState.Audio.play_rnd(GameState.Audio.SPECIAL.forgitive_gladness);
						quavevan.add_cur_score("saved_scared_npc");

					}
				}
			}
			// Switching to gladness leaves the running branch, so the mission counter grows once
			// per rescue.
			if (cur_skeleton_count == 0) {
				mt02_save_the_fugitives mt02 = GameState.Levels.current_mission.GetComponent<mt02_save_the_fugitives>();
				if (mt02) {
					mt02.saved++;
				}
				npc_do = _npc_do.gladness;
			}
			old_skeleton_count = cur_skeleton_count;

			// Live persecutors are spaced 1.5, 2.6, 3.7… units behind in x. They sit at higher x
			// for run_bottom and lower x for run_top.
			float skelet_shift = 1.5f;
			for (int i=0; i<5; i++) {
				if (persecutors[i].GetComponent<npc_life>().life <= 0) continue;
				float mul = 1f;
				if (npc_do == _npc_do.run_top) {
					mul = -1f;
				}
				persecutors[i].transform.position = new Vector3(transform.position.x + skelet_shift*mul, 0f, persecutors[i].transform.position.z);
				skelet_shift += 1.1f;
			}
			
			walk_phase +=   Time.deltaTime*10f;
			if (walk_phase > 4f) {
				walk_phase = 0f;
			}
			// голубь идет до определенной х координаты. если она уже проинята то новая коорд от позиции +-1
			if ((walk_point.x + 0.1 < transform.position.x && npc_do == _npc_do.run_bottom) || (walk_point.x - 0.1 > transform.position.x && npc_do == _npc_do.run_top)) {
				// работаем с контрольной точкой убегания.
				// поворачиваем в нужный рад.
				float a1;
				// Turns toward the waypoint by up to 15 degrees per frame. The step is scaled by
				// the sine of the heading gap, so it slows as the heading lines up. Because dir
				// points away from the target, subtracting it moves toward the target at 2.6 units
				// per second.
				a1 = (float)(Mathf.Atan2(walk_point.x - transform.position.x, walk_point.z - transform.position.z)*Mathf.Rad2Deg)-90;
				float a2 = a1;
				float p1 = Mathf.Sin((a2 - transform.eulerAngles.y)/180f*Mathf.PI);
				transform.eulerAngles += 
					new Vector3(0f, p1*15f, 0);
				Vector3 dir = 
					new Vector3(Mathf.Sin((transform.eulerAngles.y-90)/180f*Mathf.PI),
					            0f,
					            Mathf.Cos((transform.eulerAngles.y-90)/180f*Mathf.PI));
				near_hero = true; // проверим не в той ли мы зоне, чтобы бежать.
				// Movement pauses more than 15 + alive-persecutors units from the camera.
				if (Mathf.Abs(GameState.cam_root.transform.position.x - transform.position.x) > 15 + cur_skeleton_count) {
					near_hero = false;
				}
				if (near_hero) {
					transform.position -=  
						dir*Time.deltaTime*2.6f;
				}
			} else {
				// ставим новую контрольную точку вне рванья
				int new_way_point = (int)(transform.position.x-2);
				if (npc_do == _npc_do.run_top){
					new_way_point = (int)(transform.position.x+1.5f);
				}
				walk_point = quavevan.way_V3_by_X(new_way_point);
				if (npc_do == _npc_do.run_top){
					// Near the end of the built ground, the waypoint is set just past the 0.1
					// threshold, so the NPC only creeps forward.
					if (GameState.Levels.ground_build_x - 2 < transform.position.x) {
						// если больше конечной земли.
						walk_point = transform.position + new Vector3(0.11f, 0, 0);
					}
				}
			}

			// Pins height to 0 and keeps z within 2 of the waypoint's z.
			transform.position = new Vector3(transform.position.x, 0, Mathf.Clamp(transform.position.z, walk_point.z - 2, walk_point.z +2));
		}
	}
	
	
	void control_mesh() {
		mesh.eulerAngles = new Vector3(-35f,GameState.cam_root.transform.eulerAngles.y - 90, 0f);
		// Wraps the camera-relative yaw, offset by 22.5, into 45-degree octants. For example, a
		// camera at 90 and self at 0 gives 112.5, which is octant 2.
		float mesh_side = (GameState.cam_root.transform.eulerAngles.y - transform.eulerAngles.y + 22.5f);
		if (mesh_side < 0) {
			mesh_side += 360;
		}
		if (mesh_side > 360) {
			mesh_side -= 360;
		}
		
		int mesh_rot = (int)((mesh_side)/45f);

		mesh.localScale = new Vector3(start_scale.x,start_scale.y,start_scale.z);
		// Octants 5..7 reuse rows 3..1 with x mirrored, so the sheet needs only five rows.
		if (mesh_rot == 5) {
			mesh.localScale = new Vector3(-start_scale.x,start_scale.y,start_scale.z);
			mesh_rot = 3;
		}
		if (mesh_rot == 6) {
			mesh.localScale = new Vector3(-start_scale.x,start_scale.y,start_scale.z);
			mesh_rot = 2;
		}
		if (mesh_rot == 7) {
			mesh.localScale = new Vector3(-start_scale.x,start_scale.y,start_scale.z);
			mesh_rot = 1;
		}
		
		frame = 1f + mesh_rot*6 + (int)walk_phase;
		set_frame();
	}
	
	private void set_frame() {
		// Rows are counted from the top because UV origin is bottom-left. Frame 20 gives index 19,
		// u 1, v 3 and offset (1/6, 1 - 0.2 - 0.6 = 0.2).
		int index = (int)frame - 1;
		index = index % (uvAnimationTileX * uvAnimationTileY);
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		
		Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
		RenderM.material.SetTextureOffset ("_MainTex", offset);
		RenderM.material.SetTextureScale ("_MainTex", size);
	}
	
}
