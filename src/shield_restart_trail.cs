/*
 * Plays the shield restart: OnEnable plays a sound and records the shield's position, and
 * LateUpdate advances a timer at 1.5 per second. Until 1.2 it holds the bike still with cooldown
 * on and flies the shield along the lerp curve toward a point above this object, offset by the
 * camera view vector. After 0.5 the bike is placed here on the ground, and after 1.5 the object
 * disables itself.
 */
using UnityEngine;

public class shield_restart_trail : MonoBehaviour {
	public AnimationCurve lerp;
	public Transform TrailT;
	private float timer;
	Vector3 Vfrom;
	MeshRenderer MR;
	void Awake() {
		MR = transform.GetChild(0).GetComponent<MeshRenderer>();
	}
	void OnEnable() {
		GameState.Audio.play(GameState.Audio.SPECIAL.shield_restart);
		timer = 0f;
		// Without a player, Vfrom keeps its previous value.
		if(GameState.Player) {
			Vfrom = GameState.Player.Hero_shield.transform.position;
		}
		TrailT.position = Vfrom;
	}
	// Update is called once per frame
	void LateUpdate () {
		timer += Time.deltaTime*1.5f;
		
		if(timer < 1.2f) {
			GameState.Player.Hero_bike.movement_speed = 0;
			GameState.Player.Hero_bike.cur_movement_speed = 0;
			GameState.Player.Hero_bike.culldown_color = Color.white;
			GameState.Player.Hero_bike.god_culldown = 1;
			// The curve input reaches 1 at timer 0.67, about 0.44 s after enabling.
			GameState.Player.Hero_shield.transform.position = Vector3.Lerp(Vfrom, transform.position + new Vector3(0,0.4f,0) + GameState.cam_root_s.wiev_vec*10f, lerp.Evaluate(Mathf.Clamp01(timer*1.5f)));
			TrailT.position = GameState.Player.Hero_shield.transform.position;
		}
		
		if(timer > 0.5f) {
			GameState.Player.HeroBikeT.position = new Vector3(transform.position.x, 0, transform.position.z);
			GameState.Player.Hero_bike.jump = 0f;
			GameState.Player.Hero_bike.cren = 0f;
		}
		
		if(timer > 1.5f) {
			gameObject.active = false;
		}
		// The offset stays 0 until timer 0.3, then slides to -1 at timer 1.3.
		MR.material.SetTextureOffset("_MainTex",new Vector2(Mathf.Clamp(0.3f - timer, -1f, 0), 0f));
	}
}
