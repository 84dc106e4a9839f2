/*
 * Grows the object from a tiny size to its target scale over the first frames, shaping x and y
 * with quavevan.Berp02 and Berp01 while z stays 1.
 */
using UnityEngine;

public class spec_miss_btn : MonoBehaviour {

	public float phase;
	public bool special_size;
	Vector3 def_scale = new Vector3(0,0,0);
	public Vector3 special_sizeV = new Vector3(0,0,0);

	void Awake () {
		if(special_size){
			def_scale = special_sizeV;
			transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		} else def_scale = transform.localScale;
	}
	
	void Update () {
		// Adds fixedDeltaTime rather than frame time, so each frame adds the same step; at the
		// default 0.02 that is 0.04, reaching 1 after 25 frames.
		phase += Time.fixedDeltaTime*2f;
		if(phase > 1) phase = 1;
		transform.localScale = new Vector3(def_scale.x*quavevan.Berp02(phase),
										   def_scale.y*quavevan.Berp01(phase),
										   1);
	}
}
