/*
 * Stores starting camera settings as public fields; it runs no logic of its own.
 */
using UnityEngine;
using Random = UnityEngine.Random;


public class start_cam : MonoBehaviour {

	public enum _start_angle {
		/// <summary>
		/// Four fixed angles, or random.
		/// </summary>
		deg0, deg90, deg180, deg270, random,
	}

	public my_camera._look_at look_at;
	public _start_angle start_angle;
	public Vector3 start_pos;
	public Vector3 look_at_pos;
	public float lerp_speed = 5f;
}
