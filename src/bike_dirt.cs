/*
 * Draws a dirt spray behind the player's bike while it drifts hard (drift_hold above 0.75) or is
 * sped up. Each LateUpdate picks a target strength of 0 or 1 and eases pow toward it. While the
 * target is on, it swings the spray and its two tail bones toward the bike's movement angle and
 * slides the spray to the first wheel. The texture scroll runs every frame, with its vertical
 * offset following pow.
 */
using UnityEngine;

[AddComponentMenu("_RacingPixel/Prefabs/bike_dirt")]
public class bike_dirt : MonoBehaviour {
	public SkinnedMeshRenderer SMR;
	public Transform tail1;
	public Transform tail2;
	public Transform tail2_root;

	public float cur_y;
	public float pow;
	private float new_pow;

	private float old_z;
	private float clear;
	// Use this for initialization
	void Start () {
	}
	
	internal bool front=false;
	private void LateUpdate () {
		if (GameState.Player && GameState.Player.HeroBikeT) {
			float old = new_pow;
			new_pow = 0;
			// clear copies pow whenever the spray is off. So a spray that stops while pow is above
			// 0.5 cannot restart until pow has decayed to 0.5 or below, which takes about 0.2 s
			// from 1 at 2.5 per second.
			if (clear <= 0.5f) {
				if(GameState.Player.Hero_bike.drift_hold > 0.75f || GameState.Player.Hero_bike.cur_speed_UP > 0.1f) {
					new_pow = 1f;
					transform.localScale = new Vector3 (1.5f*pow, 2.5f, 2f);
				}
			} else {
				clear = pow;
			}
			if(new_pow < 0.5f) {
				clear = pow;
			}
			float xxx = 1f;
			// On the frame the spray switches on, xxx of 100 pushes the lerp factors below past 1,
			// so the angle and z snap to the bike. pow is halved so the spray regrows from a lower
			// start.
			if(old < 0.5f && new_pow > 0.5f) {
				xxx = 100f;
				pow *= 0.5f;
			}
			// pow rises at 3 per second and falls at 2.5 per second, kept within 0..1.
			if(pow < new_pow) {
				pow = Mathf.Clamp01(pow + Time.deltaTime*3f);
			} else {
				pow = Mathf.Clamp01(pow - Time.deltaTime*2.5f);
			}
			


			if(new_pow > 0f) {
				// delt is the lag between the spray's heading and the bike's, taken before the
				// lerp. It bends the tails in opposite directions and slows the z follow: a 5
				// degree lag halves the rate, and 10 or more stops it.
				float delt = cur_y - GameState.Player.Hero_bike.cur_movement_angle;
				cur_y = Mathf.Lerp(cur_y, GameState.Player.Hero_bike.cur_movement_angle , Time.deltaTime*30f*xxx);
				transform.eulerAngles = new Vector3(0f, cur_y, 0f);
				tail1.localEulerAngles = new Vector3 (270f, -delt * 0.5f, 0f);
				tail2.localEulerAngles = new Vector3 (270f, delt, 0f);
				tail2_root.localEulerAngles = new Vector3 (0f, delt, 0f);
				transform.position = new Vector3(GameState.Player.Hero_bike.wheels[0].GO.transform.position.x, 0.6f, Mathf.Lerp(transform.position.z, GameState.Player.Hero_bike.wheels[0].GO.transform.position.z, Time.deltaTime*xxx*100f*(1f - Mathf.Abs(delt) * 0.1f)));	
			}
		}
		// pow 0 gives a vertical offset of 0.11 and pow 1 gives 0. The horizontal offset scrolls
		// 1.5 texture widths per second.
		SMR.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(-Time.time*1.5f, 1f), 0.11f - pow * 0.11f));

	}
}
