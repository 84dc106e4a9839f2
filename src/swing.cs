/*
 * Decays sw over one second while rocking the first child, and reflect in mirror, by up to 30
 * degrees through two sine cycles, keeping the object camera-facing.
 */
using UnityEngine;

public class swing : MonoBehaviour {
	internal float sw;
	public GameObject reflect;

	void Update () {
		sw = Mathf.Clamp01(sw - Time.deltaTime);
		transform.GetChild(0).localEulerAngles = new Vector3(30f,0f,Mathf.Sin(sw * 720f * Mathf.Deg2Rad) * 30f * sw);
		if(reflect){
			reflect.transform.localEulerAngles = new Vector3(30f,0f,-Mathf.Sin(sw * 720f * Mathf.Deg2Rad) * 30f * sw);
		}
		transform.eulerAngles = new Vector3 (0f,GameState.cam_root.transform.eulerAngles.y + 90f,0f);
	}
}
