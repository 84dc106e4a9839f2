/*
 * Shows a fire effect on bike HB during a speed-up; HB must be set before enabling, or OnEnable
 * skips placement. Each LateUpdate eases offset toward the boost level, which drives particle
 * emission and the texture offset. It also holds the bike's cooldown glow and moves the effect and
 * its trail. Once both speed_UP and cur_speed_UP have run out, it restores the player bike's
 * cooldown values, clears its cur_speed_up_fire reference, resets offset and disables itself.
 */
using UnityEngine;
[AddComponentMenu("_RacingPixel/Prefabs/fire_speed_up")]
public class fire_speed_up : MonoBehaviour {
	internal bike HB;
	private GameObject camera;
	private float YZ;
	internal float offset = 0f;
	public SkinnedMeshRenderer[] SMR;
	public ParticleSystem PS;
	private Vector3 pos;
	private Transform trail;
	// Use this for initialization
	void OnEnable () {
		float CAM_Y = 0f;
		if(!trail) {
			// The second child is the trail, cached on the first enable.
			trail = transform.GetChild(1).transform;
		}
		if(HB) {
			Vector3 pp = HB.transform.position;
			// z is shifted by body_angles.x*0.005, so a body angle of 20 moves the effect back
			// 0.1.
			Vector3 new_pos = new Vector3(pp.x, HB.transform.position.y, HB.transform.position.z - HB.body_angles.x*0.005f);
			pos = new_pos;
			transform.position = new_pos;
			transform.eulerAngles = new Vector3(0f, CAM_Y, 0f);
			trail.position = pos;
			trail.LookAt(HB.transform.position);
			trail.eulerAngles -= new Vector3(90,90,0);
		}
	}
	void LateUpdate () {
		if(HB) {
			// Emission starts only above offset 0.9: offset 0.95 gives 20 particles per second,
			// and 1 gives 40.
			PS.emissionRate = 400f * Mathf.Clamp01(offset - 0.9f);
			Vector3 pp = HB.transform.position;
			Vector3 new_pos = new Vector3(pp.x, HB.transform.position.y, HB.transform.position.z - HB.body_angles.x*0.005f);
			HB.culldown_color = Color.white*3.01f;
			HB.god_culldown = Mathf.Clamp01(HB.cur_speed_UP);
			// Any speed_UP of about 0.33 or more targets full offset.
			offset = Mathf.Lerp(offset, Mathf.Clamp01(HB.speed_UP*3f), Time.deltaTime*5f);
			foreach(SkinnedMeshRenderer SMRR in SMR) {
				// The v offset runs from 0.32 at offset 0 to 0 at full offset.
				SMRR.material.SetTextureOffset("_MainTex",new Vector2(Mathf.Repeat(Time.time*1.5f, 1f), (1f-offset)*0.32f));
			}
			pos = Vector3.Lerp(pos, new_pos, Time.deltaTime*5f);
			// The trail start lags behind and is kept between 2 and 0.1 units below the bike's x.
			pos = new Vector3(Mathf.Clamp(pos.x, HB.transform.position.x-2f, HB.transform.position.x-0.1f), pos.y, pos.z);
			YZ = Mathf.Lerp(YZ,HB.movement_angle,Time.deltaTime*15f);
			transform.position = new_pos;
			transform.eulerAngles = new Vector3(0f,YZ,0f);

			trail.position = pos;
			trail.LookAt(HB.transform.position);
			trail.eulerAngles -= new Vector3(90f,90,0);

			int cnt = 0;
			foreach (Transform child in transform) {
				cnt+=2;
			}
			// The reset writes to GameState.Player.Hero_bike, not to HB.
			if(HB.speed_UP <= 0f && HB.cur_speed_UP <= 0.02f) {
				GameState.Player.Hero_bike.culldown_color = Color.white;
				GameState.Player.Hero_bike.god_culldown = 1;
				GameState.Player.Hero_bike.cur_speed_up_fire = null;
				offset = 0f;
				gameObject.active = false;
			}
		}

	}
}
