/*
 * Spins the object about Y at rot_speed degrees per second; 100 gives one turn every 3.6 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class rotater : MonoBehaviour {
	
	public float rot_speed = 100;
	
	private float y;
	
	void Start () {
		
	}

	void Update () {
		y = Mathf.Repeat(y + Time.deltaTime * rot_speed, 360);

		transform.eulerAngles = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
	}
}
