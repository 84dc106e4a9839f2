/*
 * A ground marker grows in as the hero approaches and shrinks once the hero has passed. When the
 * riding hero touches it at full size, it slows time, spawns a bomb over the hero and starts an
 * aiming sequence. Update handles the scaling and the trigger. LateUpdate then runs the sequence
 * each frame while effect_time is positive, swinging the shared boom_arrow until the arrow is
 * switched off elsewhere or its texture countdown runs out, which explodes the bomb on the hero.
 * reset_bdp readies the marker for reuse, and active blocks a second trigger until then.
 */
using UnityEngine;

public class bomb_drop_place : MonoBehaviour
{
	/// <summary>
	/// Zero means idle and any positive value means the aim sequence is running; LateUpdate wraps
	/// it into [0,1) and uses it as the arrow's swing phase.
	/// </summary>
	internal float		effect_time = 0;
	/// <summary>
	/// Set in the same step that makes effect_time positive, because LateUpdate dereferences it
	/// whenever the sequence runs.
	/// </summary>
	internal GameObject	Bomb;
	public Transform	ico;

	/// <summary>
	/// Cleared when the sequence ends, so the marker cannot trigger again until reset_bdp sets it
	/// back.
	/// </summary>
	internal bool		active = true;

	/// <summary>
	/// Time scale handed to MenuUi while aiming; the arrow only slides out while Time.timeScale is
	/// at or below 0.1.
	/// </summary>
	float				set_time_scale = 0.025f;

	void Start()
	{
	// Starting at zero scale keeps the marker hidden until Update grows it in near the hero.
	transform.localScale = new Vector3(0,0,0);
	}

	public void reset_bdp()
	{
	Bomb				= null;
	active				= true;
	effect_time			= 0;
	transform.localScale = new Vector3(0,0,0);
	// The icon's yaw follows the camera's yaw minus 90 degrees, with a fixed 270 degree tilt on x.
	ico.eulerAngles		= new Vector3(270, GameState.cam_root.transform.eulerAngles.y - 90 , 0);
	}

	void Update()
	{
		// The marker switches itself off once it is more than 15 units behind the camera root
		// along x.
		if (GameState.cam_root.transform.position.x - 15 > transform.position.x) gameObject.active = false;

		// Scale uses unscaled time so it animates at normal speed during slow motion; at 5 per
		// second, full size shrinks to zero in 0.2 s.
		if ((GameState.Player.Hero && GameState.Player.Hero.transform.position.x - 1 > transform.position.x) || effect_time > 0)
			transform.localScale = new Vector3( Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5) , Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5) , Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5));
		else
		if (GameState.Player.Hero && GameState.Player.Hero.transform.position.x + 10 > transform.position.x)
			{
			float def_loc_scale = transform.localScale.x;
			float new_loc_scale = Mathf.Clamp01(transform.localScale.x + Time.unscaledDeltaTime*5);

			// The hint fires only on the single frame where growth crosses 0.5, e.g. 0.46 to 0.54,
			// so it is not repeated each frame.
			if (!GameState.Player.help.main_game && def_loc_scale <= 0.5f && new_loc_scale >= 0.5f)
				{
				GameState.MenuUi.call_plane_girl_str("kiwi_mt08_bomb_dp", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.simple);
				GameState.POOL.get_help_arrow(transform.position, new Vector3(0,0.5f,0),null);

				// The extra slow motion is given only the first time, and the flag is set so it is
				// not given again.
				if (!GameState.Player.help.mt08_first_bdp)	{GameState.MenuUi.slomo_timer = 1; GameState.Player.help.mt08_first_bdp = true;}
				}
			transform.localScale = new Vector3(new_loc_scale, new_loc_scale, new_loc_scale);
			}

		// The trigger needs exactly full scale, which Clamp01 reaches after growing; the single &
		// evaluates every operand.
		if (
			GameState.Player.HeroBikeT.position.y 			< 500						&
			GameState.Player.Hero_bike.cur_movement_speed	> 1							&
			transform.localScale.x 				== 1						&
			active == true												&
			GameState.Player.Hero 													&
			GameState.Player.Hero_biker.biker_do 			== biker._biker_do.ride_bike
			)
			{

			// Distance is measured on the ground plane only, ignoring height.
			Vector2 dist = new Vector2(GameState.Player.HeroBikeT.position.x - transform.position.x , GameState.Player.HeroBikeT.position.z - transform.position.z);

			if (dist.magnitude < 1 && effect_time == 0)
				{
				// A tiny positive value starts the sequence without advancing the swing phase.
				effect_time				= 0.001f;
				GameState.Player.boom_arrow.active	= true;
				// The arrow's slide child and texture offset are zeroed because LateUpdate uses
				// them as the countdown to detonation.
				GameState.Player.boom_arrow.transform.GetChild(1).transform.localPosition= Vector3.zero;
				GameState.Player.boom_arrow.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.SetTextureOffset("_MainTex" , Vector2.zero);
				GameState.MenuUi.time_scale		= set_time_scale;
				GameState.POOL.crash_walls_point(transform.position, 5);
				GameState.Audio.play(GameState.Audio.SPECIAL.bomb_load);

				Bomb					= GameState.POOL.add_bomb(GameState.Player.Hero.transform.position , GameState.Player.upgrades.cur_megabomb);
				// The bomb starts tiny; LateUpdate uses its scale to set how high it hovers.
				Bomb.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);


				if (!GameState.Player.help.main_game) {GameState.MenuUi.call_plane_girl_str("kiwi_mt08_bomb_dp_atack", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion); GameState.POOL.show_finger(false);}
				}

			}



	}
	void LateUpdate()
	{
		// While paused the whole sequence is frozen.
		if (effect_time 	> 0 &&
			active							&&
			!GameState.MenuUi.pause
			)
			{
			GameState.Player.Hero_bike.god_culldown		= 0.6f;
			GameState.Player.Hero_bike.culldown_color		= Color.white;
			GameState.Player.Hero_bike.auto_drift			= true;
			// The drift angle is 45 or -45 depending on which side of z = 0 the bike is on.
			if (GameState.Player.HeroBikeT.position.z > 0)
				GameState.Player.Hero_bike.movement_angle	= 45;
			else
				GameState.Player.Hero_bike.movement_angle	= -45;

			// The current angle decays by a quarter each frame toward zero.
			GameState.Player.Hero_bike.cur_movement_angle	= GameState.Player.Hero_bike.cur_movement_angle * 0.75f;

			// The bomb eases 10% of the remaining way each frame toward a point 0.65 units plus
			// half its scale above the hero.
			Bomb.transform.position				= Vector3.Lerp		(
																		Bomb.transform.position ,
																		GameState.Player.Hero.transform.position +  new Vector3(0 , 0.65f + Bomb.transform.localScale.x*0.5f , 0) ,
																		0.1f
																		);

			// The phase advances 0.4 per real second and wraps every 2.5 s.
			effect_time							= Mathf.Repeat(effect_time + Time.unscaledDeltaTime * 0.4f , 1);
			// The arrow sits 10 units from the hero toward the camera.
			GameState.Player.boom_arrow.transform.position	= GameState.Player.Hero.transform.position - (GameState.Player.Hero.transform.position - GameState.cam_go.transform.position).normalized * 10;
			// The yaw swings up to 45 degrees either side of the marker's yaw; at phase 0,
			// sin(-60°) is about -0.87, so it starts near -39 degrees.
			GameState.Player.boom_arrow.transform.eulerAngles= new Vector3(0, Mathf.Sin((effect_time * 360 - 60) * Mathf.Deg2Rad) * 45 + transform.eulerAngles.y , 0);

			// The child slides toward x = 2.5 only while the slowdown holds; otherwise it snaps
			// back to zero.
			if 	( Time.timeScale <= 0.1f )
				GameState.Player.boom_arrow.transform.GetChild(1).transform.localPosition	= Vector3.Lerp(GameState.Player.boom_arrow.transform.GetChild(1).transform.localPosition , new Vector3(2.5f , 0, 0) , Time.unscaledDeltaTime*15);
			else
				GameState.Player.boom_arrow.transform.GetChild(1).transform.localPosition= Vector3.zero;


			Material m						= GameState.Player.boom_arrow.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material;

			float new_offset_x				= 0;

			// Once the child is within 0.1 of 2.5, the offset drops 0.055 per real second, clamped
			// to [-0.2, 0], and passes -0.18 after about 3.3 s; otherwise it is reset to 0 each
			// frame.
			if (GameState.Player.boom_arrow.transform.GetChild(1).transform.localPosition.x > 2.4f)
				{
				new_offset_x				= Mathf.Clamp(m.GetTextureOffset("_MainTex").x - Time.unscaledDeltaTime* 0.055f , -0.2f , 0);
				}
			m.SetTextureOffset("_MainTex" , new Vector2(new_offset_x , 0));

			// The sequence ends when the arrow has been switched off, the countdown passes -0.18,
			// or the hero is neither riding nor parachuting.
			if (
				!GameState.Player.boom_arrow.active			||
				new_offset_x					< -0.18f							||
				(!(GameState.Player.Hero_biker.biker_do == biker._biker_do.ride_bike) && !GameState.Player.Hero_bike.parachute)
				)
				{
				GameState.POOL.hide_finger();

				// Timeout: the bomb explodes on the hero, costing a life if one is left, or
				// otherwise crashing the bike.
				if (new_offset_x < -0.18f)
					{
					GameState.Player.Hero_bike.god_culldown= 0;
					Bomb.GetComponent<bomb>().bang();
					if (GameState.Player.hero_lifes.Count > 0)
						{
						GameState.Player.destroy_life();
						GameState.Player.Hero_bike.god_culldown = 1;
						} else
							GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
					GameState.Player.Hero_biker.burning			= 1;
					}
				else
					{
					if (!GameState.Player.help.main_game) GameState.MenuUi.clear_plane_girl();
					// Throw: the direction is the arrow's yaw plus 90 degrees as a unit vector on
					// the ground plane, and the hero's own bike is excluded from the blast.
					bomb bomb					= Bomb.GetComponent<bomb>();
					GameState.Audio.play_rnd(GameState.Audio.FX.throwing);
					bomb.direct					= new Vector3(Mathf.Sin((GameState.Player.boom_arrow.transform.eulerAngles.y + 90) * Mathf.Deg2Rad), 0, Mathf.Cos((GameState.Player.boom_arrow.transform.eulerAngles.y + 90) * Mathf.Deg2Rad));
					bomb.droped					= true;
					bomb.excludes.Add(GameState.Player.Hero_biker.bike);

					}

				// This cleanup runs for every ending; it restores normal time and sets active
				// false so the marker cannot trigger again.
				GameState.Player.set_AI(GameState.Player.Hero , false);
				GameState.Player.Hero_bike.auto_drift			= false;
				GameState.Player.Hero_bike.cur_movement_angle	= -GameState.Player.Hero_bike.movement_angle * 0.5f;
				GameState.Player.boom_arrow.active				= false;


				GameState.MenuUi.time_scale					= 1;
				active								= false;
				}
	}
}
}
