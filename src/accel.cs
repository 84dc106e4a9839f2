/*
 * Sways its transform with the device accelerometer. The per-frame change of a low-pass-filtered
 * Input.acceleration is accumulated into a clamped yaw for this object and a roll plus lift for
 * its first child, which must exist.
 */
using UnityEngine;

public class accel : MonoBehaviour
{
	Vector3 Direction = new Vector3();
	Vector3 Direction_Go = new Vector3();

	Vector3 max_offset = new Vector3(0, 5f, 2f);
	float ax_power = 20f;

	Vector3 lowPassValue = Vector3.zero;
	void Start()
	{
		lowPassValue = Input.acceleration;
	}

	void Update()
	{
		Vector3 lowPassValue_last = lowPassValue;
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, 0.032f);
		Vector3 delituum_ax = lowPassValue - lowPassValue_last;

		// Only changes are accumulated, so holding a steady tilt adds nothing further.
		Direction += new Vector3(0, delituum_ax.x, -delituum_ax.z) * ax_power;
		Direction = new Vector3(0, Mathf.Clamp(Direction.y, -max_offset.y, max_offset.y), Mathf.Clamp(Direction.z, -max_offset.z, max_offset.z));
		Direction_Go = Vector3.Lerp(Direction_Go, Direction, Time.deltaTime * 10f);
		transform.localEulerAngles = new Vector3(0, Direction_Go.y, 0);
		transform.GetChild(0).localEulerAngles = new Vector3(0, 0, Direction_Go.z);
		transform.GetChild(0).localPosition = new Vector3(0, Direction_Go.z * 0.05f, 0);
	}
}
