/*
 * Animates a parachute whose three roots are scaled and placed by death_timer: 0 means open and
 * swaying, and 2 means collapsed. reset_p sets the tint for the camera angle, hides the roots and
 * sets the timer to 2. Update then lowers it at 6 per second, growing the parts in, until the sway
 * starts at 0. Once parented under the pool's parasuits_root the object is dead: the timer climbs,
 * and above 1.95 it disables itself. LateUpdate keeps it at camera yaw.
 */
using UnityEngine;

public class parasuit : MonoBehaviour {
	public SkinnedMeshRenderer cupol;
	public GameObject[] root;
	public bool death = false;
	private float timer_speed = 6f;
	internal float death_timer = 2f;
	// Use this for initialization
	void Start () {
		// The canopy is dimmed to alpha 0.25 only when the camera angle is 180 and it sits more
		// than 2 units past the hero on x.
		if(GameState.cam_root_s.camera_ang == 180 & GameState.Player.Hero) {
			if(GameState.Player.Hero.transform.position.x + 2 < transform.position.x) {
				cupol.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
			}
		}
	}
	public void reset_p() {
		// Camera angle 180 gives alpha 0.25; any other angle gives 0.5.
		if(GameState.cam_root_s.camera_ang == 180) {
			cupol.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
		} else {
			cupol.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		}
		root[0].transform.localScale = new Vector3(0,0,0);
		root[1].transform.localScale = new Vector3(0,0,0);
		root[2].transform.localScale = new Vector3(0,0,0);
		death = false;
		death_timer = 2f;
	}
	


	void Update() {
		// An object with no parent is moved under the pool root, and the check below then marks it
		// dead right away.
		if(!transform.parent && GameState.POOL.parasuits_root) {
			transform.parent = GameState.POOL.parasuits_root;
		}
		if(transform.parent && transform.parent.Equals(GameState.POOL.parasuits_root)) {
			death = true;
		}
		if(death) {
			// At 6 per second the timer climbs from 0 past 1.95 in about a third of a second.
			death_timer = Mathf.Clamp(death_timer + Time.deltaTime*timer_speed, 0,2f);
			if(death_timer > 1.95f) {
				gameObject.active = false;
			}
			// xxx = 1.25*sin(clamp(t+0.25, 0.2, 1)*180°), which is 1.25 at t 0.25 and 0 from t
			// 0.75. zzz is about 1.03 up to t 0.4, peaks at 1.75 at t 0.7, and is 0 from t 1.2.
			float xxx = Mathf.Sin(Mathf.Clamp(death_timer + 0.25f, 0.2f, 1f)*180*Mathf.Deg2Rad)*1.25f;
			float zzz = Mathf.Sin(Mathf.Clamp(death_timer - 0.2f, 0.2f, 1f)*180*Mathf.Deg2Rad)*1.75f;
			// root[1] slides in z from 0.85 to 0.05 as t goes from 0.25 to 1.25; root[2] slides
			// from 1.63 to 0.83 as t goes from 0.5 to 1.5.
			root[1].transform.localPosition = new Vector3(0f, 0, 0.85f - Mathf.Clamp(death_timer - 0.25f, 0f, 1f)*0.8f);
			root[2].transform.localPosition = new Vector3(0f, 0, 1.63f - Mathf.Clamp(death_timer - 0.5f, 0f, 1f)*0.8f);
			
			root[0].transform.localScale = new Vector3(xxx,xxx,zzz);
			root[1].transform.localScale = new Vector3(xxx,xxx,xxx);
			root[2].transform.localScale = new Vector3(zzz,zzz,zzz);
		} else {
			if(death_timer > 0) {
				death_timer = Mathf.Clamp(death_timer - Time.deltaTime*timer_speed, 0,2f);
				float xxx = Mathf.Sin(Mathf.Clamp(death_timer + 0.25f, 0.2f, 1f)*180*Mathf.Deg2Rad)*1.25f;
				float zzz = Mathf.Sin(Mathf.Clamp(death_timer - 0.2f, 0.2f, 1f)*180*Mathf.Deg2Rad)*1.75f;
				root[1].transform.localPosition = new Vector3(0f, 0, 0.85f - Mathf.Clamp(death_timer - 0.25f, 0f, 1f)*0.8f);
				root[2].transform.localPosition = new Vector3(0f, 0, 1.63f - Mathf.Clamp(death_timer - 0.5f, 0f, 1f)*0.8f);
				root[0].transform.localScale = new Vector3(xxx,xxx,zzz);
				root[1].transform.localScale = new Vector3(xxx,xxx,xxx);
				root[2].transform.localScale = new Vector3(zzz,zzz,zzz);
			} else {
				root[0].transform.localScale = new Vector3(1f,1f,1f);
				root[1].transform.localScale = new Vector3(1f,1f,1f);
				root[2].transform.localScale = new Vector3(1f,1f,1f);
				// Two sines at different speeds give an irregular bob. root[2] uses the same waves
				// shifted by 5 radians, so the two parts move out of step.
				float rp = (Mathf.Sin(Time.time * 7.5f)+Mathf.Sin(Time.time * 2.75f)*0.25f)*0.05f;
				float dir = (Mathf.Cos(Time.time * 7.5f)+Mathf.Cos(Time.time * 2.75f))*3f;
				root[1].transform.localPosition = new Vector3(0f, 0, 0.85f + rp);
				root[1].transform.localEulerAngles = new Vector3(dir,0,0);
				float rp2 = (Mathf.Sin(Time.time * 7.5f + 5f)+Mathf.Sin(Time.time * 2.75f + 5f)*0.25f)*0.035f;
				float dir2 = (Mathf.Cos(Time.time * 7.5f + 5f)+Mathf.Cos(Time.time * 2.75f + 5f))*3f;
				root[2].transform.localPosition = new Vector3(0f, 0, 1.63f + rp2);
				root[2].transform.localEulerAngles = new Vector3(dir2,0,0);
			}
		}
	}
	void LateUpdate () {
		transform.eulerAngles = new Vector3(0,GameState.cam_root.transform.eulerAngles.y,0);
	}
}
