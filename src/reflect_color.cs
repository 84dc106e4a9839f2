/*
 * Swaps in the level's shared reflection material on start, then removes this component.
 */
using UnityEngine;

public class reflect_color : MonoBehaviour {

	void Start () {
		transform.GetComponent<MeshRenderer>().material = GameState.Levels.reflect_material;
		Destroy(this);
	}
}
