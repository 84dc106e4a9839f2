using UnityEngine;

/// <summary>
/// The camera rig on cam_root. cam_root stands on the point the camera watches: the hero, look_at_pos
/// or where it is (look_at), blended toward CamPos2 by pos_lerp while a turn is near. Its yaw is
/// camera_ang2, which follows camera_ang; yaw 0 looks along +x (the road), 90 from the +z side, 180
/// back along -x. A turn turns the world by its angle and cam_2_angle turns the rig by the same step
/// at once, so the picture stays whole. The camera (GameState.cam_go, a child) eases to the local pose
/// of posts[current_post] and shakes while shake.phase is above 0. wiev_vec is the line of sight
/// pointing back at the camera: things moved by +wiev_vec draw over the scene, by -wiev_vec behind it.
/// </summary>
public class my_camera : MonoBehaviour {

	public enum _look_at {none, Hero, Pos}

	[System.Serializable]
	public class _shake {
		public float phase;
		public float power = 0.3f;
	}

	public _look_at look_at = _look_at.Hero;
	public Vector3 look_at_pos;
	public float camera_ang;
	public float camera_ang2;
	public int current_post;
	public float camera_speed = 1f;
	public Vector3 CamPos;
	public Vector3 CamPos2;
	public float pos_lerp;
	public float hero_inert;
	public Transform extralife_root;
	public _shake shake = new _shake();
	// Camera poses, children of cam_root: 0 riding, 1 the start, 3 the first language choice.
	public Transform[] posts;
	public Vector3 wiev_vec = new Vector3(-1f, 0f, 0f);

	float lerp_speed = 5f;
	float last_x;
	Transform last_hero;
	Transform cam_t;
	Vector3 cam_base;

	void Awake () {
		CamPos = transform.position;
		CamPos2 = CamPos;
		start_cam sc = GetComponent<start_cam>();
		if (sc) {
			look_at = sc.look_at;
			look_at_pos = sc.look_at_pos;
			if (sc.lerp_speed > 0f) lerp_speed = sc.lerp_speed;
			transform.position = sc.start_pos;
			CamPos = sc.start_pos;
			CamPos2 = sc.start_pos;
			float ang = (int)sc.start_angle * 90;
			if (sc.start_angle == start_cam._start_angle.random) ang = Random.Range(0, 4) * 90;
			camera_ang = ang;
			camera_ang2 = ang;
		}
		transform.eulerAngles = new Vector3(0f, camera_ang2, 0f);
	}

	/// <summary>
	/// Sets the camera angle, kept in [0,360). The rig turns by the same step at once (a turn turns
	/// the world under it by that step).
	/// </summary>
	public void cam_2_angle (float angle) {
		angle = Mathf.Repeat(angle, 360f);
		camera_ang2 = Mathf.Repeat(camera_ang2 + angle - camera_ang, 360f);
		camera_ang = angle;
		transform.eulerAngles = new Vector3(0f, camera_ang2, 0f);
		update_wiev();
	}

	/// <summary>
	/// Puts the camera on post n at once; current_post is the post it eases to afterwards.
	/// </summary>
	public void set_post (int n) {
		Transform c = cam();
		if (!c || posts == null || n < 0 || n >= posts.Length || !posts[n]) return;
		cam_base = posts[n].localPosition;
		c.localPosition = cam_base;
		c.localRotation = posts[n].localRotation;
		update_wiev();
	}

	void LateUpdate () {
		float dt = Time.deltaTime;
		camera_speed = Mathf.Clamp01(camera_speed + dt);
		float t = Mathf.Clamp01(dt * lerp_speed * camera_speed);

		// hero_inert is the hero's smoothed speed along the road; the camera leads by it so it does
		// not trail a fast hero. Jumps of the hero (turns, respawns) are not counted as speed.
		Transform hero = null;
		if (GameState.Player) {
			hero = GameState.Player.HeroBikeT;
			if (!hero && GameState.Player.Hero) hero = GameState.Player.Hero.transform;
		}
		if (hero) {
			if (dt > 0f && hero == last_hero) {
				float dx = hero.position.x - last_x;
				if (Mathf.Abs(dx) < 2f) hero_inert = Mathf.Lerp(hero_inert, dx / dt, dt * 2f);
			}
			last_x = hero.position.x;
		}
		last_hero = hero;

		if (look_at == _look_at.Hero && hero) CamPos = hero.position + new Vector3(hero_inert / lerp_speed, 0f, 0f);
		if (look_at == _look_at.Pos) CamPos = look_at_pos;
		transform.position = Vector3.Lerp(transform.position, Vector3.Lerp(CamPos, CamPos2, pos_lerp), t);

		camera_ang = Mathf.Repeat(camera_ang, 360f);
		float d = Mathf.Repeat(camera_ang - camera_ang2 + 180f, 360f) - 180f;
		camera_ang2 = Mathf.Abs(d) < 0.01f ? camera_ang : Mathf.Repeat(camera_ang2 + d * Mathf.Clamp01(dt * 3f), 360f);
		transform.eulerAngles = new Vector3(0f, camera_ang2, 0f);

		Transform c = cam();
		if (c) {
			if (posts != null && current_post >= 0 && current_post < posts.Length && posts[current_post]) {
				cam_base = Vector3.Lerp(cam_base, posts[current_post].localPosition, t);
				c.localRotation = Quaternion.Lerp(c.localRotation, posts[current_post].localRotation, t);
			}
			shake.phase = Mathf.Clamp01(shake.phase - dt * 2f);
			float s = shake.phase * shake.power;
			c.localPosition = cam_base + new Vector3(Mathf.Sin(Time.time * 53f), Mathf.Sin(Time.time * 47f + 1f), 0f) * s;
		}
		update_wiev();
	}

	Transform cam () {
		if (!cam_t && GameState.cam_go) {
			cam_t = GameState.cam_go.transform;
			cam_base = cam_t.localPosition;
		}
		return cam_t;
	}

	void update_wiev () {
		Transform c = cam();
		wiev_vec = c ? -c.forward : -transform.right;
	}
}
