/*
 * Drives a test level. On a fresh start it clears the levels, picks a camera angle and queues one
 * starting ground chosen by zone type. After that, each frame in which the hero is near the built
 * edge and the load queue is empty, it queues the next entry of Grounds in a loop. If Grounds is
 * empty, it moves on to the next mission instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class _mt_test_ground : MonoBehaviour {

	public GameObject GR_land_start;
	public GameObject GR_water_start;
	public enum _start_angle {
		deg0,
		deg90,
		deg180,
		deg270,
		random
	}
	public _start_angle start_cam_angle;

	public List<GameObject> Grounds = new List<GameObject>();
	private int cur_gr;

	// Use this for initialization
	void Start () {

		if (!GameState.Levels.last_mission) {

			GameState.Levels.clear_levels ();

			// Random.Range with ints excludes the upper bound, so FF is 0, 90, 180 or 270.
			float FF = UnityEngine.Random.Range(0,4) * 90;

			if (start_cam_angle != _start_angle.random) {
				// A fixed choice overrides the random one; deg270 becomes the text 270, which
				// parses to 270.
				FF = int.Parse (start_cam_angle.ToString ().Replace ("deg", string.Empty));
			}

			GameState.cam_root_s.cam_2_angle (FF);

			if (GameState.Levels.cur_zone_type != levels.zones_types.river) {
				GameState.Levels.Load_List.Add(GR_land_start);
			} else {
				GameState.Levels.Load_List.Add(GR_water_start);
			}
		}
	}

	public void AfterLoad ( Transform parent ) {
	}

	// Update is called once per frame
	void Update () {
		if (GameState.Player && GameState.Player.Hero)
		if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.Player.Hero.transform.position.x &
		    GameState.Levels.Load_List.Count == 0) {
			if (Grounds.Count > 0) {
				GameState.Levels.Load_List.Add(Grounds[cur_gr]);
				cur_gr++;
				if (cur_gr == Grounds.Count) {
					cur_gr = 0;
				}
			} else {
				GameState.Levels.next_mission(false);
			}
		}

	}
}
