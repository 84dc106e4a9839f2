/*
 * A duel marker grows in near the hero and, on contact at full size, slows time and shows a
 * shot_target reticle sweeping around the target. LateUpdate advances effect_time, and a click
 * after a short delay fires at the target. Any value above 1 ends the effect and restores normal
 * time. reset_bdp readies the marker for reuse with a new target.
 */
using UnityEngine;

public class shot_place : MonoBehaviour 
{
	/// <summary>
	/// 0 means idle; it grows 0.25 per real second, is set to 10 on firing and 2 on cancel, and any
	/// value above 1 ends the effect.
	/// </summary>
	float effect_time 						= 0;
	internal Transform target;
	public AnimationCurve shot_line;
	bool	active = true;

	void Start()
	{
		transform.localScale				= new Vector3(0,0,0);
		transform.eulerAngles = new Vector3(0, Random.Range(0,360), 0);
	}
	public void reset_bdp(Transform t)
	{
		active								= true;
		transform.localScale				= new Vector3(0,0,0);
		transform.eulerAngles				= new Vector3(0, Random.Range(0,360), 0);
		target = t;
		effect_time							= 0;
	}
	void Update()
	{
		if (GameState.cam_root.transform.position.x - 15 > transform.position.x) gameObject.active = false;
		// Disables itself when the duel target is already dead or a bomb aim is running, so the
		// two slow-motion effects never overlap. An effect already running is first ended
		// through LateUpdate's cleanup.
		if ((GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt08_duel>() && GameState.Levels.current_mission.GetComponent<mt08_duel>().cur_life < 1) || GameState.Player.boom_arrow.active) 
					{
					// 2 is above 1 but below 5, so the cleanup also clears gun_target; return
					// skips the rest of this frame.
					if (effect_time > 0 && active == true) {effect_time = 2; return;}
					// Otherwise the marker is marked as not idle, so it shrinks away and cannot
					// trigger.
					effect_time = 0.001f;
					active = false;
					} 
		if ((GameState.Player.Hero && GameState.Player.Hero.transform.position.x - 1 > transform.position.x) || effect_time > 0)
			transform.localScale = new Vector3( Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5) , Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5) , Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5));
		else
			if (GameState.Player.Hero && GameState.Player.Hero.transform.position.x + 10 > transform.position.x)
				{
				float def_loc_scale = transform.localScale.x;
				float new_loc_scale = Mathf.Clamp01(transform.localScale.x + Time.unscaledDeltaTime*5);
				transform.localScale = new Vector3(new_loc_scale, new_loc_scale, new_loc_scale);

				// The hint and its slowdown show only once, because the flag is saved right after.
				if (!GameState.Player.help.first_shot_place && def_loc_scale <= 0.5f && new_loc_scale >= 0.5f)
				{
					GameState.MenuUi.call_plane_girl_str("kiwi_mt08_shot_p", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.simple);
					GameState.POOL.get_help_arrow(transform.position, new Vector3(0,0.5f,0),null);
					GameState.Player.Hero_bike.god_culldown			= 1;
					GameState.Player.Hero_bike.culldown_color			= Color.white;
					GameState.MenuUi.slomo_timer						= 1.5f;
					GameState.Player.help.first_shot_place				= true;
					GameState.SaveLoad.save_help();
				}
				}

		if (
			(GameState.Player.HeroBikeT.position.y < 10)			&
			(GameState.Player.Hero_bike.cur_movement_speed > 1)	&
			(transform.localScale.x == 1)				&
			(active == true)							&
			(GameState.Player.Hero) 								&
			(GameState.Player.Hero_biker.biker_do == biker._biker_do.ride_bike)
			)
			{

			Vector2 dist = new Vector2(GameState.Player.HeroBikeT.position.x - transform.position.x , GameState.Player.HeroBikeT.position.z - transform.position.z);

			// The trigger fires only on the ground plane within 1 unit, and only while idle.
			if (dist.magnitude < 1 && effect_time == 0)
				{
				GameState.Audio.play(GameState.Audio.SPECIAL.gun_load);
				GameState.PhotoCam.prepare_shot("duel_gunshot");
				effect_time				= 0.001f;
				GameState.MenuUi.time_scale		= 0.025f;
				GameState.Player.Hero_biker.gun_target = target.gameObject;

				if (!GameState.Player.help.first_shot_attack) {GameState.MenuUi.call_plane_girl_str("kiwi_mt08_bomb_dp_atack", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion); GameState.POOL.show_finger(false);}
				}

			}
	}
	void LateUpdate()
	{
		if (target && effect_time 	> 0 && active == true)
			{
			// At 0.25 per real second the effect times out after 4 s unless a shot is fired first.
			effect_time							+= Time.unscaledDeltaTime*0.25f;
			GameState.Player.shot_target.gameObject.active	= true;

			float cur_scale						= shot_line.Evaluate(effect_time);
			GameState.Player.shot_target.transform.localScale= new Vector3 (cur_scale , cur_scale , cur_scale);
			GameState.Player.shot_target.transform.eulerAngles= new Vector3 (0 , GameState.cam_root.transform.eulerAngles.y , 0);

			Vector3 HeroToT						= target.position - GameState.Player.HeroBikeT.position;
			// The aim sweeps up to 0.45 radians either side of the direction to the target, 2.5
			// cycles per unit of effect_time.
			float bf_angle						= Mathf.Atan2(HeroToT.x , HeroToT.z) + Mathf.Sin((effect_time * 360 * 2.5f - 60) * Mathf.Deg2Rad) * 0.45f ;
			// The reticle sits at 80% of the distance to the target along the swept angle, then is
			// pushed 10 units along the view vector.
			Vector3 new_pos						= GameState.Player.HeroBikeT.position + new Vector3(Mathf.Sin(bf_angle) , 0 , Mathf.Cos(bf_angle)) * HeroToT.magnitude * 0.8f ;
			GameState.Player.shot_target.transform.position= new_pos + GameState.cam_root_s.wiev_vec*10 ;

			GameState.Player.Hero_bike.god_culldown		= 0.6f;
			GameState.Player.Hero_bike.culldown_color		= Color.white;
			GameState.Player.Hero_bike.auto_drift			= true;
			if (GameState.Player.HeroBikeT.position.z > 0)
				GameState.Player.Hero_bike.movement_angle	= 45;
				else
				GameState.Player.Hero_bike.movement_angle	= -45;
			GameState.Player.Hero_bike.cur_movement_angle	= 0;

			// A click counts only after effect_time passes 0.15, about 0.6 s in.
			if (Input.GetMouseButtonDown(0) && effect_time > 0.15f)
				{
				effect_time						= 10;
				GameState.Player.Hero_biker.fire(target.gameObject);
				GameState.POOL.hide_finger();
				if (!GameState.Player.help.first_shot_attack)
					{
					GameState.Player.help.first_shot_attack = true;
					GameState.SaveLoad.save_help();
					GameState.MenuUi.clear_plane_girl();
					}
				}

			if (effect_time > 1)
				{
				GameState.Player.Hero_bike.auto_drift			= false;
				GameState.Player.Hero_bike.cur_movement_angle	= -GameState.Player.Hero_bike.movement_angle * 0.5f;
				GameState.MenuUi.time_scale					= 1;
				GameState.Player.shot_target.gameObject.active	= false;
				// Firing sets 10, so gun_target is kept for the shot; a timeout or cancel clears
				// it.
				if (effect_time < 5) GameState.Player.Hero_biker.gun_target = null;
				GameState.POOL.hide_finger();
				active								= false;
				}
			}
	}
}
