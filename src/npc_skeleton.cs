/*
 * Moves a skeleton enemy along path waypoints and draws it as a camera-facing sprite sheet, using
 * the same waypoint steering and frame scheme as the scared NPC. Update runs movement and
 * animation while the death object is hidden. Once death shows, it waits a second and deactivates.
 * It also deactivates when 15 units behind the camera. Each frame it calls kill once npc_life
 * drops to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class npc_skeleton : MonoBehaviour {
	public GameObject skelet;
	public GameObject death;
	public GameObject ene_target;
	public GameObject shadow;
	int uvAnimationTileX = 6; //Here you can type how many Tile in the x axis your texture has
	int uvAnimationTileY = 5; //Here you can type how many Tile in the y axis  your texture has
	float frame = 1f; //set the frame you want your animation to start from 
	float walk_phase = 0f;

	/// <summary>
	/// One second of death effect, reset to 1 on deactivation so the next use starts fresh.
	/// </summary>
	internal	float dead_timer = 1f;

	/// <summary>
	/// forward targets waypoints ahead in x and backward targets waypoints behind.
	/// </summary>
	public enum _move {forward,backward}	public _move move;
	public enum _behavior {patrol, overtake}	public _behavior behavior;

	GameObject cur_ene;
	internal float run_angle = 45;
	Vector3 start_scale;

	internal Renderer renderM;
	
	internal Vector3 walk_point = new Vector3();
	public npc_life lifeC;
	float attack_range = 8;
	internal bool near_hero = true;
	
	void Awake() {
		renderM = skelet.GetComponent<Renderer>();
	}
	
	void Start () {
		run_angle = transform.eulerAngles.y;
		walk_phase = Random.Range(0f,4f);
		walk_point = transform.position;
		start_scale = skelet.transform.localScale;
		death.SetActive(false);
	}
	
	void Update () {
		// Showing the death object is what ends movement, so kill switches this branch.
		if (!death.activeSelf) {
			beh_overtake();

			control_mesh();
		} else {
			dead_timer -= Time.deltaTime;
			if (dead_timer < 0) {
				dead_timer = 1;
				gameObject.SetActive(false);
			}
		}

		// проверка ухода назад.
		Vector3 cp = GameState.cam_root.transform.position;
		if (cp.x - 15 > transform.position.x) {
			gameObject.SetActive(false);
		}
		// проверка конца алоса.
		if (lifeC.life <= 0) {
			// This runs every frame while life is at or below zero. The guard inside kill makes
			// only the first call count.
			kill();
		}
	}
	
	void beh_overtake() {
		walk_phase +=   Time.deltaTime*10f;
		if (walk_phase > 4f) {
			walk_phase = 0f;
		}
		// голубь идет до определенной х координаты. если она уже проинята то новая коорд от позиции +-1
		if ((walk_point.x + 0.1 < transform.position.x && move == _move.backward) || (walk_point.x - 0.1 > transform.position.x  && move == _move.forward)) {
			// работаем с контрольной точкой убегания.
			// поворачиваем в нужный рад.
			float a1;
			a1 = (float)(Mathf.Atan2(walk_point.x - transform.position.x, walk_point.z - transform.position.z)*Mathf.Rad2Deg)-90;
			float p1 = Mathf.Sin((a1 - transform.eulerAngles.y)/180f*Mathf.PI);
			transform.eulerAngles += 
				new Vector3(0f, p1*15f, 0);
			Vector3 dir = 
				new Vector3(Mathf.Sin((transform.eulerAngles.y-90)/180f*Mathf.PI),
				            0f,
				            Mathf.Cos((transform.eulerAngles.y-90)/180f*Mathf.PI));
			if (near_hero) {
				transform.position -=  
					dir*Time.deltaTime*2.6f;
			}
		} else {
			// ставим новую контрольную точку вне рванья
			int new_way_point = (int)(transform.position.x-2);
			if (move == _move.forward){
				new_way_point = (int)(transform.position.x+1.5f);
			}
			walk_point = quavevan.way_V3_by_X(new_way_point);
			if (move == _move.forward){
				if (GameState.Levels.ground_build_x - 2 < transform.position.x) {
					// если больше конечной земли.
					walk_point = transform.position + new Vector3(0.11f, 0, 0);
				}
			}
		}
		// Height is pinned to 0 and z is kept within 2 of the waypoint.
		transform.position = new Vector3(transform.position.x, 0, Mathf.Clamp(transform.position.z, walk_point.z - 2, walk_point.z +2));
	}

	void control_mesh() {
		skelet.transform.eulerAngles = new Vector3(-35f,GameState.cam_root.transform.eulerAngles.y - 90, 0f);
		// Repeat wraps the offset yaw into [0, 360). Octants 5..7 mirror rows 3..1 by flipping x
		// scale.
		float mesh_side = Mathf.Repeat(GameState.cam_root.transform.eulerAngles.y - transform.eulerAngles.y +22.5f, 360f);
		int mesh_rot = (int)((mesh_side)/45f);
		
		skelet.transform.localScale = new Vector3(start_scale.x,start_scale.y,start_scale.z);
		if (mesh_rot == 5) {
			skelet.transform.localScale = new Vector3(-start_scale.x,start_scale.y,start_scale.z);
			mesh_rot = 3;
		}
		if (mesh_rot == 6) {
			skelet.transform.localScale = new Vector3(-start_scale.x,start_scale.y,start_scale.z);
			mesh_rot = 2;
		}
		if (mesh_rot == 7) {
			skelet.transform.localScale = new Vector3(-start_scale.x,start_scale.y,start_scale.z);
			mesh_rot = 1;
		}
		
		frame = 1f + mesh_rot*6 + (int)walk_phase;
		set_frame();
	}
	
	private void set_frame() {
		// Row v is counted from the top of the 6x5 sheet. Frame 7 gives index 6, u 0 and v 1.
		int index = (int)frame - 1;
		index = index % (uvAnimationTileX * uvAnimationTileY);
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		
		Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
		renderM.material.SetTextureOffset ("_MainTex", offset);
		renderM.material.SetTextureScale ("_MainTex", size);
	}

	public void kill() {
		if (!death.activeSelf && skelet.activeSelf) {
			// The skull count and sound happen only once, guarded by the death and sprite states.
			GameState.Player.cur_stat.skulls++;
			GameState.Audio.kill_skeleton();
			death.SetActive(true);
			// The death effect faces the horizontal direction of the killing velocity, with the
			// same -90 offset the steering uses.
			death.transform.eulerAngles = new Vector3(0,Mathf.Atan2(lifeC.death_vel.x,lifeC.death_vel.z)*Mathf.Rad2Deg-90,0);
			skelet.SetActive(false);
			ene_target.SetActive(false);
		}
	}
}
