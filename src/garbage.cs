/*
 * Turns a debris sprite toward the camera and, once life drops below 1, flies it under gravity,
 * spins its child, bounces it on the ground and fades it out.
 */
using UnityEngine;

public class garbage : MonoBehaviour {
	internal float ang;
	internal float life = 1f;
	internal Vector3 veloc = new Vector3(0,0,0);

	void Update () {
		transform.eulerAngles = new Vector3 (0f,GameState.cam_root.transform.eulerAngles.y + 90f,0f);
		if(life < 1){
			life -= Time.deltaTime;
			transform.position += veloc * Time.deltaTime;
			veloc -= new Vector3(0f,25f,0f) * Time.deltaTime;
			transform.GetChild(0).localEulerAngles = new Vector3(30f,0f,Mathf.Repeat(transform.GetChild(0).localEulerAngles.z + ang * Time.deltaTime,360f));

			if(transform.position.y < 0){
				transform.position = new Vector3(transform.position.x,0f,transform.position.z);
				// The bounce keeps 40% of horizontal speed and 80% of vertical speed, with the
				// vertical reflected upward; spin shrinks and may flip sign.
				veloc = new Vector3(veloc.x * 0.4f,-veloc.y * 0.8f,veloc.z * 0.4f);
				ang *= 0.6f;
				if(Random.Range(0,2) == 0){ang *= -1f;}
			}
			if(life < 0){Destroy(gameObject);}
			if(life < 0.5f){
				// Fading begins when life drops under 0.2, with a sine flicker clamped to 0.25..1;
				// life 0.1 gives 0.5 times a flicker of 1, so alpha is 0.5.
				float alpha = Mathf.Clamp01(life * 5f) * Mathf.Clamp(Mathf.Sin(life * 25f) + 1f,0.25f,1f);
				transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,alpha));
			}
		}
	}
}
