/*
 * Turns this object toward the camera on every late update, or only once in Awake when once is
 * set.
 */
using UnityEngine;

public class look_at_camera : MonoBehaviour {

	public bool once;

	void Awake() {
		if (once) {
			LateUpdate();
			Destroy(this);
		}
	}

	void LateUpdate () {
		transform.LookAt(GameState.cam_go.transform.position);
	}
}
