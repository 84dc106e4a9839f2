using UnityEngine;

/// <summary>
/// The turn mission: queues its one turn piece once, then waits; the turn's pointer
/// (gr_pointers_turn_ground) hands on. levels tells turns apart by this component.
/// </summary>
public class mt_turn : MonoBehaviour {
	public GameObject GR_land;
	bool queued;

	void Update () {
		if (!queued && GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x && GameState.Levels.Load_List.Count == 0) {
			GameState.Levels.Load_List.Add(GR_land);
			queued = true;
		}
	}
}
