/*
 * After movement each frame, turns this object to face lookat.
 */
using UnityEngine;

public class look_at : MonoBehaviour {

	public GameObject lookat;

	void Start () {
	}

	void LateUpdate () {
		transform.LookAt(lookat.transform.position);
	}
}
