/*
 * Skull coin that shows one tile of a 3x3 texture atlas. While target is active it hops or floats,
 * turns to the camera's yaw, and dies once its npc_life reaches zero. kill scores it, shows the
 * parts effect and hides target, after which Update waits one second and deactivates the object.
 * Gold coins use frame 9 and float on a sine wave; the others use an odd base frame and its
 * following even frame as the pose while airborne.
 */
using UnityEngine;

public class coin : MonoBehaviour 
{
int		uvAnimationTileX	= 3; //Указываем количество столбцов
int		uvAnimationTileY	= 3; //Указываем количество строк
float	frame				= 1;

float	ang;
float	jump_timer;
float	jump;

public Renderer MeshR;
public GameObject target;
public GameObject parts;

public bool gold;

public float	cur_frame			= 1;

	void Start()
		{
		parts.active			= false;
		jump_timer				= Random.Range(2f,5f);
		transform.eulerAngles	= new Vector3(0, Random.Range(0,360), 0);
		// Half the coins mirror their child on x for variety.
		if (Random.Range(0,2) == 1)transform.GetChild(0).localScale = new Vector3(-0.8f,0.8f,0.8f);
		}
	void OnEnable()
		{
		if (GameState.Levels)
		if (gold) 
			{
			transform.localScale= new Vector3(1.25f,1.25f,1.25f);
			gold = true;
			cur_frame 			= 9;
			frame = cur_frame;
			set_frame();
			} else {
					transform.localScale= new Vector3(1,1,1);
					// Gives odd frames 1, 3, 5 or 7, so cur_frame + 1 is always the paired
					// airborne frame.
					cur_frame 		= Random.Range(0,4) * 2 + 1;
					frame = cur_frame;
					set_frame();
					}

		jump_timer = 0;
		jump = 0;
		}

	void Update()
		{
		if (transform.position.x + 15 < GameState.cam_root.transform.position.x) gameObject.active = false;

		if (target.active == true)
			{
			if (!gold)
				{
				// The airborne frame shows by default; the base frame returns while resting below
				// 0.3 or while vertical speed is under 1.
				frame = cur_frame + 1;

			if (MeshR.transform.localPosition.y < 0.3f)
					{
					jump_timer -= Time.deltaTime;
					frame = cur_frame;
					} else if (Mathf.Abs(jump) < 1) frame = cur_frame;
			if (jump_timer < 0) 
				{
				jump_timer = Random.Range(2f,5f);
				jump = 5;
				}
			MeshR.transform.localPosition+= new Vector3(0, jump, 0) * Time.deltaTime;
			jump -= Time.deltaTime * 25;
			// Bounce: clamp to the 0.1 floor and reverse at 40% speed, e.g. -10 becomes 4; speeds
			// under 2 stop the bounce.
			if (MeshR.transform.localPosition.y < 0.1f)
				{
				MeshR.transform.localPosition= new Vector3(0, 0.1f, 0);
				jump *= -0.4f;
				if (Mathf.Abs(jump) < 2) jump = 0;
				}
				} else {
						// For gold, jump is a sine phase, so the height stays between 0 and 0.3.
						jump += Time.deltaTime * 3.5f;
						MeshR.transform.localPosition= new Vector3(0, Mathf.Sin(jump) * 0.15f + 0.15f, 0);
					   }

			transform.eulerAngles = new Vector3(0, GameState.cam_root.transform.eulerAngles.y + 90, 0);
			set_frame();

			if (transform.GetComponent<npc_life>().life <= 0) kill();

			} else
				{
				// After kill sets this to 1, the coin lingers one second, picks a fresh frame for
				// reuse, and deactivates.
				jump_timer -= Time.deltaTime;
				if (jump_timer < 0)
					{
					cur_frame = Random.Range(0,4) * 2 + 1;
					jump_timer = Random.Range(2f,5f);
					gameObject.active = false;
					}
				}

		}
	void kill()
		{
		GameState.Player.cur_stat.skulls ++;
		GameState.Audio.kill_skeleton();

		// Atan2(x, z) turns the death velocity into a yaw in degrees for the parts effect.
		float rot_dir = Mathf.Atan2(transform.GetComponent<npc_life>().death_vel.x , transform.GetComponent<npc_life>().death_vel.z) * Mathf.Rad2Deg ;
		if (gold) quavevan.add_cur_score("skull_gold_coin"); else quavevan.add_cur_score("skull_coin");
		parts.active			= true;
		parts.transform.eulerAngles = new Vector3(0, rot_dir, 0);
		target.active			= false;
		jump_timer 				= 1;
		}
	void set_frame()
		{
			int uvTilesCount = uvAnimationTileX * uvAnimationTileY;
			// Frames are 1-based and rows count from the top, e.g. frame 9 gives index 8, u 2, v 2
			// and offset (0.667, 0).
			int index = (int)(frame - 1f);
			index = index % uvTilesCount;
			Vector2 Size = new Vector2(1.0F / uvAnimationTileX , 1.0F / uvAnimationTileY);
			int uIndex = index % uvAnimationTileX;
			int vIndex = index / uvAnimationTileX;
			Vector2 offset = new Vector2(uIndex * Size.x, ( 1 - vIndex * Size.y - Size.y) );
			MeshR.material.SetTextureOffset("_MainTex", offset);
			MeshR.material.SetTextureScale ("_MainTex", Size);
		}
}
