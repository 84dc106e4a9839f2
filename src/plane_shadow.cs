/*
 * Sweeps a shadow across: enabling jumps it 20 units forward, then it slides back 25 units per
 * second and disables itself after 3 seconds.
 */
using UnityEngine;

public class plane_shadow : MonoBehaviour {
	float timer = 3f;
	void OnEnable() {
		timer = 3f;
		transform.Translate(Vector3.forward*20f);
	}
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		transform.Translate(Vector3.forward*-Time.deltaTime*25f);
		if(timer < 0f) {
			gameObject.active = false;
		}
	}
}
