/*
 * Runs a chase mission. Each call to add_fugitive spawns one scared NPC near the camera, with five
 * pooled skeletons lined up behind it. While a fugitive is pending or active, Update keeps queuing
 * random GR_land pieces. It drops the fugitive once the camera has passed it or its persecutors
 * list is empty, and calls next_mission(false) when no spawns remain and no fugitive is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class mt02_save_the_fugitives : MonoBehaviour {
	public GameObject[] GR_land;
	public enum _start_angle {deg0, deg90, deg180, deg270, random};
	public int fugitive_count = 3;
	internal int saved;
	int all;
	public _start_angle start_cam_angle;
	float wait_timer = 1f;
	internal float start_x;
	internal GameObject fugitive;
	npc_scared fugitive_S;
	void Start() {
		// The inspector value is overwritten, so at most one fugitive can be spawned per run.
		fugitive_count = 1;
		if (!GameState.Levels.last_mission) {
			GameState.Levels.clear_levels();
			// Random.Range with int arguments excludes 4, so the angle is 0, 90, 180 or 270. A
			// fixed choice such as deg90 becomes 90 by stripping the prefix.
			float start_angle = Random.Range(0, 4) * 90 ;
			if (start_cam_angle != _start_angle.random) start_angle = int.Parse(start_cam_angle.ToString().Replace("deg", string.Empty));
			GameState.cam_root_s.cam_2_angle(start_angle);
		}
	}
	public void add_fugitive() {
		if (fugitive_count > 0) {
			fugitive_count --;
			// The coin flip sets the whole layout. With player_before, dir is -1, the spawn point
			// is 16 instead of 10 ahead of the camera, a bomb drop place goes 6 behind, and the
			// fugitive runs top. Otherwise dir is +1 and it runs bottom.
			bool player_before = true;
			if (Random.Range(0, 2) > 0) player_before = false;
			float dir = -1f;
			if (!player_before) dir = 1f;
			float start_dist = 0f;
			if (player_before) start_dist = 6f;
			Vector3 pos = quavevan.way_V3_by_X(GameState.cam_root.transform.position.x + 10f + start_dist);
			GameState.Player.cur_stat.bad ++;
			//npc_scared----------------------------------------------------------
			fugitive_S = GameState.POOL.add_npc_scared();
			fugitive = fugitive_S.gameObject;
			fugitive.SetActive(true);
			fugitive.transform.position = pos;
			// Atan2(dir, 0) is ±90°, so the yaw is 0° for dir -1 and 180° for dir +1.
			fugitive.transform.eulerAngles = new Vector3(0f, Mathf.Atan2(dir, 0f) * Mathf.Rad2Deg + 90f, 0f);
			fugitive_S.mesh.localPosition = new Vector3(0f, 0.38f + 0.14f, 0f);
			fugitive_S.old_skeleton_count = 5;
			fugitive_S.gladness_timer = 0f;
			fugitive_S.walk_point = pos;
			fugitive_S.RenderM.material = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].forgitive;
			if(GameState.Levels.cur_zone_type == levels.zones_types.river) {
				fugitive.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				fugitive_S.shadow.SetActive(false);
			}
			else {
				fugitive.transform.localScale = new Vector3(1f, 1f, 1f);
				fugitive_S.shadow.SetActive(true);
			}
			//---------------------------------------------------------------------
			if (player_before) {
				GameState.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(pos.x - 6f), 0f);
				fugitive_S.npc_do = npc_scared._npc_do.run_top;
			}
			else {
				fugitive_S.npc_do = npc_scared._npc_do.run_bottom;
			}
			//скелетоны--------------
			pos = fugitive.transform.position;
			pos += new Vector3(1f * dir, 0f, 0f);
			for (int i = 0; i < 5; i++) {
				float x_new = pos.x + 1.2f * dir;
				pos = quavevan.way_V3_by_X(x_new);
				GameState.POOL.skeleton[i].gameObject.SetActive(true);
				GameState.POOL.skeleton[i].gameObject.transform.position = pos;
				GameState.POOL.skeleton[i].gameObject.transform.eulerAngles = new Vector3(0f, Mathf.Atan2(dir, 0f) * Mathf.Rad2Deg + 90f, 0f);
				GameState.POOL.skeleton[i].dead_timer = 1f;
				GameState.POOL.skeleton[i].skelet.SetActive(true);
				GameState.POOL.skeleton[i].death.SetActive(false);
				GameState.POOL.skeleton[i].ene_target.SetActive(true);
				GameState.POOL.skeleton[i].gameObject.transform.GetComponent<npc_life>().life = 1f;
				GameState.POOL.skeleton[i].walk_point = pos;
				GameState.POOL.skeleton[i].renderM.material = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].skeleton;
				fugitive_S.persecutors.Add(GameState.POOL.skeleton[i].gameObject);
				if(GameState.Levels.cur_zone_type == levels.zones_types.river) {
					GameState.POOL.skeleton[i].gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
					GameState.POOL.skeleton[i].shadow.SetActive(false);
				}
				else {
					GameState.POOL.skeleton[i].gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					GameState.POOL.skeleton[i].shadow.SetActive(true);
				}
				GameState.POOL.skeleton[i].behavior = npc_skeleton._behavior.overtake;
				if (player_before) GameState.POOL.skeleton[i].move = npc_skeleton._move.forward;
				else GameState.POOL.skeleton[i].move = npc_skeleton._move.backward;
			}
		}
	}
	void Update() {
		if (fugitive) {
			float utu_left_x = 10f;
			// A run_bottom fugitive gets one extra unit of slack per remaining persecutor before
			// it is dropped. With five persecutors it can fall 15 behind the camera.
			if (fugitive_S.npc_do == npc_scared._npc_do.run_bottom) utu_left_x += fugitive_S.persecutors.Count;
			Vector3 oldUu_transform_position =  fugitive.transform.position;
			if (oldUu_transform_position.x + utu_left_x < GameState.cam_root.transform.position.x) {
				fugitive_S.persecutors = new List<GameObject>();
				fugitive.SetActive(false);
				fugitive = null;
				wait_timer = 1f;
			}
			if (fugitive && fugitive_S.persecutors.Count == 0) {
				fugitive = null;
				wait_timer = 1f;
			}
		}
		// Ground is queued only when the built edge minus the offset is behind the camera and the
		// queue is empty.
		if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x && GameState.Levels.Load_List.Count == 0) {
			if (fugitive_count > 0 || fugitive) {
				if (start_x < 1f) start_x = GameState.Levels.ground_build_x;
				GameState.Levels.Load_List.Add(GR_land[(Random.Range(0, GR_land.Length))]);
			}
		}
		if (fugitive_count == 0 & !fugitive) {
			GameState.Levels.next_mission(false);
		}
	}
}
