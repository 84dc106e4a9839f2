using UnityEngine;

/// <summary>
/// Duel shot spot: slows time and swings an aim reticle around the target until the player taps.
/// </summary>
public class shot_place : MonoBehaviour 
{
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
		if (_S.cam_root.transform.position.x - 15 > transform.position.x) gameObject.active = false;
		// Disables itself when the duel target is already dead or a bomb aim is running, so the
		// two slow-motion effects never overlap.
		if ((_S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt08_duel>() && _S.LVLS.current_mission.GetComponent<mt08_duel>().cur_life < 1) || _S.PL.boom_arrow.active) 
					{
					effect_time = 0.001f;
					active = false;
					} 
		if ((_S.PL.Hero && _S.PL.Hero.transform.position.x - 1 > transform.position.x) || effect_time > 0)
			transform.localScale = new Vector3( Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5) , Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5) , Mathf.Clamp01(transform.localScale.x - Time.unscaledDeltaTime*5));
		else
			if (_S.PL.Hero && _S.PL.Hero.transform.position.x + 10 > transform.position.x)
				{
				float def_loc_scale = transform.localScale.x;
				float new_loc_scale = Mathf.Clamp01(transform.localScale.x + Time.unscaledDeltaTime*5);
				transform.localScale = new Vector3(new_loc_scale, new_loc_scale, new_loc_scale);

				if (!_S.PL.help.first_shot_place && def_loc_scale <= 0.5f && new_loc_scale >= 0.5f)
				{
					_S.NUI.call_plane_girl_str("kiwi_mt08_shot_p", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.simple);
					_S.POOL.get_help_arrow(transform.position);
					_S.PL.Hero_bike.god_culldown			= 1;
					_S.PL.Hero_bike.culldown_color			= Color.white;
					_S.NUI.slomo_timer						= 1.5f;
					_S.PL.help.first_shot_place				= true;
					_S.SL.save_help();
				}
				}

		// Same exact-scale and ride checks as the bomb spot, but only near ground height.
		if (
			(_S.PL.HeroBikeT.position.y < 10)			&
			(_S.PL.Hero_bike.cur_movement_speed > 1)	&
			(transform.localScale.x == 1)				&
			(active == true)							&
			(_S.PL.Hero) 								&
			(_S.PL.Hero_biker.biker_do == biker._biker_do.ride_bike)
			)
			{

			Vector2 dist = new Vector2(_S.PL.HeroBikeT.position.x - transform.position.x , _S.PL.HeroBikeT.position.z - transform.position.z);

			if (dist.magnitude < 1 && effect_time == 0)
				{
				_S.AU.play(_S.AU.SPECIAL.gun_load);
				_S.PC.prepare_shot("duel_gunshot");
				effect_time				= 0.001f;
				_S.NUI.time_scale		= 0.025f;
				// The target is kept on the biker so fire() and the cleanup below can refer to it.
				_S.PL.Hero_biker.gun_target = target.gameObject;

				if (!_S.PL.help.first_shot_attack) {_S.NUI.call_plane_girl_str("kiwi_mt08_bomb_dp_atack", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion); _S.POOL.show_finger(false);}
				}

			}
	}
	void LateUpdate()
	{
		if (target && effect_time 	> 0 && active == true)
			{
			effect_time							+= Time.unscaledDeltaTime*0.25f;
			_S.PL.shot_target.gameObject.active	= true;

			float cur_scale						= shot_line.Evaluate(effect_time);
			_S.PL.shot_target.transform.localScale= new Vector3 (cur_scale , cur_scale , cur_scale);
			_S.PL.shot_target.transform.eulerAngles= new Vector3 (0 , _S.cam_root.transform.eulerAngles.y , 0);

			Vector3 HeroToT						= target.position - _S.PL.HeroBikeT.position;
			// Aim swings ±0.45 rad around the true bearing, 2.5 cycles per effect unit.
			float bf_angle						= Mathf.Atan2(HeroToT.x , HeroToT.z) + Mathf.Sin((effect_time * 360 * 2.5f - 60) * Mathf.Deg2Rad) * 0.45f ;
			Vector3 new_pos						= _S.PL.HeroBikeT.position + new Vector3(Mathf.Sin(bf_angle) , 0 , Mathf.Cos(bf_angle)) * HeroToT.magnitude * 0.8f ;
			// Pushed 10 units along the view vector.
			_S.PL.shot_target.transform.position= new_pos + _S.cam_root_s.wiev_vec*10 ;

			_S.PL.Hero_bike.god_culldown		= 0.6f;
			_S.PL.Hero_bike.culldown_color		= Color.white;
			_S.PL.Hero_bike.auto_drift			= true;
			if (_S.PL.HeroBikeT.position.z > 0)
				_S.PL.Hero_bike.movement_angle	= 45;
				else
				_S.PL.Hero_bike.movement_angle	= -45;
			_S.PL.Hero_bike.cur_movement_angle	= 0;

			// Taps are ignored for the first 0.15 units, 0.6 real seconds, so the tap that reached
			// the spot does not fire.
			if (Input.GetMouseButtonDown(0) && effect_time > 0.15f)
				{
				// 10 both ends the effect and, being at least 5, keeps gun_target set for the shot
				// just fired.
				effect_time						= 10;
				_S.PL.Hero_biker.fire(target.gameObject);
				_S.POOL.hide_finger();
				if (!_S.PL.help.first_shot_attack)
					{
					_S.PL.help.first_shot_attack = true;
					_S.SL.save_help();
					_S.NUI.clear_plane_girl();
					}
				}

			if (effect_time > 1)
				{
				_S.PL.Hero_bike.auto_drift			= false;
				_S.PL.Hero_bike.cur_movement_angle	= -_S.PL.Hero_bike.movement_angle * 0.5f;
				_S.NUI.time_scale					= 1;
				_S.PL.shot_target.gameObject.active	= false;
				// Only a timeout, with no tap, clears the gun target.
				if (effect_time < 5) _S.PL.Hero_biker.gun_target = null;
				_S.POOL.hide_finger();
				active								= false;
				}
			}
	}
}
