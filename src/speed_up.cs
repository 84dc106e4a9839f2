/*
 * Runs a pad that speeds bikes up or slows them down, with set_type choosing the mode, facing and
 * tint. Each Update scrolls the texture and shows a one-time help arrow when the player comes
 * within 8 units on x. It also calls speed_up_bike on any uncrashed bike-tagged object within 1
 * unit on the ground plane. That call sets speed_UP to 1 or -1, restarts the matching particles,
 * plays a sound and can grant a shield cooldown. The pad disables itself once the camera is 15
 * units past it.
 */
using UnityEngine;

public class speed_up : MonoBehaviour {
	public MeshRenderer Mat;
	public GameObject speed_up_prts;
	public GameObject speed_down_prts;
	public bool speed_down = false;
	private GameObject last_bike;
	Color UP = new Color(0.956f,0.258f,0.141f,1f);
	Color DOWN = new Color(0.117f,0.533f,0.882f,1f);
	// Use this for initialization
	void Start () {
		speed_up_prts.active = false;
		speed_down_prts.active = false;
	}
	public void set_type(bool _speed_down) {
		speed_up_prts.active = false;
		speed_down_prts.active = false;
		speed_down = _speed_down;
		// Clearing last_bike lets any bike trigger the reused pad again.
		last_bike = null;
		if(!speed_down) {
			transform.eulerAngles = new Vector3(-90, 0, 0);
			// The tint is brightened 3.5 times, and a slow pad is turned 180 degrees.
			Mat.material.SetColor("_TintColor", UP*3.5f);
		} else {
			transform.eulerAngles = new Vector3(-90, 180, 0);
			Mat.material.SetColor("_TintColor", DOWN*3.5f);
		}
	}
	// Update is called once per frame
	void Update () {
		if(transform.position.x + 15f < GameState.cam_root.transform.position.x) {
			gameObject.active = false;
			speed_up_prts.active = false;
			speed_down_prts.active = false;
		}
		if(!GameState.Player.help.speed_up && GameState.Player.HeroBikeT) {
			if(GameState.Player.HeroBikeT.position.x + 8f > transform.position.x) {
				GameState.Player.help.speed_up = true;
				GameState.POOL.get_help_arrow(transform.position, new Vector3(0,0.5f,0),null);
			}
		}

		float time = Mathf.Repeat(Time.time, 1f);
		Mat.material.SetTextureOffset("_MainTex",new Vector2(0f, -time));
		GameObject[] biks = GameObject.FindGameObjectsWithTag("bike");
		foreach(GameObject zzz in biks) {
			// The bike that triggered last is skipped until another bike triggers, so one bike
			// cannot retrigger while it stays on the pad.
			if(last_bike != zzz) {
				if(!zzz.GetComponent<bike>().crashed()) {
					Vector2 my_pos = new Vector2(zzz.transform.position.x - transform.position.x, zzz.transform.position.z - transform.position.z); 
					if(my_pos.magnitude < 1f) {
						// && binds tighter than ||, so a slow pad needs speed_UP above -0.5 and a
						// boost pad needs it below 1.
						if(speed_down && zzz.GetComponent<bike>().speed_UP > -0.5f || !speed_down && zzz.GetComponent<bike>().speed_UP < 1f) {
							speed_up_bike(zzz);
						}
					}
				}
			}
		}
	}
	public void speed_up_bike(GameObject _bike) {
		bike thisbike = _bike.GetComponent<bike>();
		last_bike = _bike;
		if(speed_down) {
			thisbike.speed_UP = -1f;
			// The particles are toggled off and then on so the effect starts over even if it is
			// still active.
			speed_down_prts.active = false;
			speed_down_prts.active = true;
			GameState.Audio.play_rnd(GameState.Audio.BIKE.speed_down);
		} else {
			GameState.Audio.play_rnd(GameState.Audio.BIKE.speed_up);
			speed_up_prts.active = false;
			speed_up_prts.active = true;
			_bike.GetComponent<bike>().speed_UP = 1f;
			// The shield upgrade raises god_culldown to 0.5 only for the player's bike, and only
			// if its god_culldown is below 0.5.
			if(GameState.Player.upgrades.shield_speed_up && GameState.Player.HeroBikeT && GameState.Player.HeroBikeT.Equals(_bike.transform) && _bike.GetComponent<bike>().god_culldown < 0.5f) {
					_bike.GetComponent<bike>().culldown_color = Color.white;
					_bike.GetComponent<bike>().god_culldown = 0.5f;
			}
		}
	}
}
