/*
 * Shows a life heart that bobs facing the camera while alive and plays a burst before hiding when
 * lost. Restart shows it, adds it to the player's hero_lifes list and scales it to 2. Kill swaps
 * to the bang object and starts a countdown that Update runs down to disable it. A dead_timer of
 * exactly 1 marks the alive state, which is why Kill starts it at 0.99.
 */
using UnityEngine;

public class heart_life : MonoBehaviour {
	public GameObject life;
	public GameObject life_glow;
	public GameObject life_bang;
	public Transform root;
	private float dead_timer = 1f;

	// Use this for initialization
	void Start() {
		// The heart starts hidden and inactive until Restart is called.
		root.localScale = new Vector3(0f, 0f, 0f);
		transform.eulerAngles = new Vector3(0f, GameState.cam_root.transform.eulerAngles.y, 0f);
		root.GetChild (0).localEulerAngles = new Vector3(0, 30f, 0.0f);
		gameObject.active = false;
	}

	public void Restart() {
		life_bang.active = false;
		life.active = true;
		life_glow.active = true;

		dead_timer = 1;
		transform.eulerAngles = new Vector3(0f, GameState.cam_root.transform.eulerAngles.y, 0f);
		root.GetChild (0).localEulerAngles = new Vector3(0, 30f, 0.0f);
		GameState.Player.hero_lifes.Add(gameObject);
		root.localScale = new Vector3(2f, 2f, 2f);
	}
	public void Kill() {
		dead_timer = 0.99f;
		life_bang.active = true;
		life.active = false;
		life_glow.active = false;
	}
	// Update is called once per frame
	void Update () {
		float TIME = Time.time;
		float Deltatim = Time.deltaTime;
		Vector3 taaaG = root.localScale;
		// Above scale 2 the heart uses unscaled time, so it keeps animating and counting down
		// regardless of Time.timeScale.
		if(taaaG.x > 2f) {
			TIME = Time.unscaledTime;
			Deltatim = Time.unscaledDeltaTime;
		}

		if(dead_timer == 1) {
			// The phase adds 30 degrees per unit of x, so hearts side by side sway out of step,
			// ±25 degrees around 30.
			float _Z = TIME*40f + transform.position.x*30f;
			float _T = Mathf.Sin (_Z*Mathf.Deg2Rad)*25f;
			transform.eulerAngles = new Vector3(0f, GameState.cam_root.transform.eulerAngles.y, 0f);
			root.GetChild (0).localEulerAngles = new Vector3(0, 30f+_T, 0.0f);
		} else {
			dead_timer -= Deltatim;
			if(dead_timer < 0) {
				gameObject.active = false;
			}
		}
	}
}
