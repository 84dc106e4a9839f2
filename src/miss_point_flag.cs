/*
 * Shows a flag that springs up and then floats its point marker beside it. Restart_flag resets
 * every pose. Each Update grows the second child along z through the YH curve, then eases
 * point_transform toward a wobbling spot, full scale and a swinging rotation. The flag mirrors on
 * x and turns with the camera yaw, and it disables itself once the camera is 15 units past it on
 * x.
 */
using UnityEngine;
[AddComponentMenu("_RacingPixel/Prefabs/miss_point_flag")]
public class miss_point_flag : MonoBehaviour {
	public Transform point_transform;
	/// <summary>
	/// euler starts at yaw 200 and is eased each frame toward a swinging target.
	/// </summary>
	Vector3 euler = new Vector3(0f, 200f, 0f);
	private float y_height;
	public AnimationCurve YH;
	// Use this for initialization
	void Start () {
		transform.GetChild(1).localScale = new Vector3(1.5f, 1.5f, 0f);
		// The point stays hidden until y_height reaches 0.75.
		point_transform.localScale = new Vector3(0f, 0f, 0f);
	}
	public void Restart_flag() {
		y_height = 0;
		euler = new Vector3(0f, 200f, 0f);
		transform.GetChild(1).localScale = new Vector3(1.5f, 1.5f, 0f);
		transform.GetChild(1).localEulerAngles = new Vector3(280f, 90f, 270f);
		point_transform.localScale = new Vector3(0f, 0f, 0f);
		point_transform.localPosition = new Vector3(0.029f, -0.025f, -0.496f);
		point_transform.localEulerAngles = new Vector3(0.000f, 210f, 0.000f);
	}
	// Update is called once per frame
	void Update () {
		if(GameState.cam_root.transform.position.x > transform.position.x + 15f) {
			gameObject.active = false;
		}
		// At 5 per second y_height reaches 1 after 0.2 s, so the point starts moving after 0.15 s.
		y_height = Mathf.Clamp01(y_height + Time.deltaTime*5f);

		transform.GetChild(1).localScale = new Vector3(1.5f, 1.5f, YH.Evaluate(y_height));
		// The tilt goes from 260 to 273 degrees as the curve goes from 0 to 1.
		transform.GetChild(1).localEulerAngles = new Vector3(260f + YH.Evaluate(y_height)*13f, 90f, 270f);

		if(y_height >= 0.75f) {
			point_transform.localPosition = Vector3.Lerp(point_transform.localPosition, new Vector3(-2f + Mathf.Sin(Time.time * 1.3f)*0.3f, 2f + Mathf.Cos(Time.time * 2.3f)*0.3f, 0f), Time.deltaTime * 10f);
			point_transform.localScale = Vector3.Lerp(point_transform.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime * 15f);
		}
		euler = Vector3.Lerp(euler, new Vector3(270f, Mathf.Cos (Time.time * 2.3f)*-50, 0f), Time.deltaTime * 5f);
		point_transform.localEulerAngles = euler;
		float dir = -1;
		// Camera yaw wrapped to 0..360 and between 45 and 225 sets dir to 1, otherwise -1: for
		// example, yaw 180 gives 1 and yaw 270 gives -1.
		if(Mathf.Repeat(GameState.cam_root.transform.eulerAngles.y, 360f) > 45f & Mathf.Repeat(GameState.cam_root.transform.eulerAngles.y, 360f) < 225f) {
			dir = 1;
		}
		transform.localScale = new Vector3(dir, 1, 1);
		transform.eulerAngles = new Vector3(0 , GameState.cam_root.transform.eulerAngles.y - 90f, 0f);
	}
}
