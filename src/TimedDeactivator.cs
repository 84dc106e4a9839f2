/*
 * Deactivates its game object five seconds after it is enabled, counting down frame time.
 */
using UnityEngine;

public class TimedDeactivator : MonoBehaviour {
	private float timer;
	
	private void OnEnable () {
		timer=5;
	}
	private void Update () {
		timer-=Time.deltaTime;
		if (timer<0) {
			this.gameObject.active=false;
		}
		
	}
}
