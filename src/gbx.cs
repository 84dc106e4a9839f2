/*
 * Keeps this object at x = ground_build_x on the origin line, every frame.
 */
using UnityEngine;

public class gbx : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		transform.position = new Vector3(GameState.Levels.ground_build_x,0,0);
	}
}
