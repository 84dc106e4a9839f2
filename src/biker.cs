/*
 * Drives a rider through four modes: standing, riding a bike, walking to a point and crashing.
 * Update runs the stay, ride-clip, crash, tag and go-to handlers and counts down burning.
 * LateUpdate then mounts or dismounts the rider and, while it is seated, aims and fires the gun,
 * before sizing the head and placing the shadow. The bike, weapon and phus_ball fields carry state
 * between these handlers: riding and river go-to need bike set, and during a crash the rider's
 * body follows phus_ball. Start must run first, because it finds the bone objects the other
 * handlers use.
 */
using UnityEngine;

public class biker : MonoBehaviour
{
	/// <summary>
	/// Selects which handler acts each frame: control_biker_stay, control_biker_ride and
	/// control_ride_bike, control_go_to, and control_crash_bike each test for their own value.
	/// </summary>
	public enum _biker_do
	{
		stay,
		ride_bike,
		go_to,
		crash
	}

	[System.Serializable]
	public class _special_transport
	{
		public GameObject ground;
		public GameObject water;
		public GameObject air;
	}
	
	/// <summary>
	/// Bones found by path in Start; root is not set there, so it must come from the inspector
	/// because control_shadow reads it.
	/// </summary>
	[System.Serializable]
	public class _prt
	{
		public GameObject item_l;
		public GameObject item_r;
		public GameObject item_s;
		public GameObject head;
		public GameObject hend_l;
		public GameObject hend_r;

		public Transform root;
	}

	public Transform shadow;

	[Tooltip("if NONE then use standart transport")]
	public _special_transport special_transport;

	public _biker_do biker_do;

	/// <summary>
	/// Set by control_weapon when the current target has a biker component; it sends fire() down
	/// the duel branch and blocks the automatic shot.
	/// </summary>
	bool opp_fire = false;

	/// <summary>
	/// World distance within which enemies are picked as targets and beyond which a non-duel target
	/// is dropped.
	/// </summary>
	private float attack_range = 7.5f;
	/// <summary>
	/// Shot cooldown: fire sets it to 1 and control_weapon lowers it by 2 per second, so automatic
	/// shots come at most about every half second. Targets are re-picked only while it is 0.
	/// </summary>
	internal float attack_timer = 0.1f;

	/// <summary>
	/// Destination for go_to mode; x and z steer and arrival, and y is the landing height in river
	/// zones.
	/// </summary>
	internal Vector3 go_to_pos = new Vector3();

	/// <summary>
	/// Filled with a launch velocity and a random spin when go_to walks off the ground; each crash
	/// frame adds biker_angvelocity to biker_euler.
	/// </summary>
	internal Vector3 biker_velocity = new Vector3();
	internal Vector3 biker_angvelocity = new Vector3();
	internal Vector3 biker_euler = new Vector3();
	internal float boat_jump;

	internal GameObject bike;

	internal GameObject weapon;
	public bool enable_gun = false;
	/// <summary>
	/// Records whether drop_weapon took a gun away; control_weapon uses it to pick the scale a
	/// reappearing weapon starts from.
	/// </summary>
	internal bool old_enable_gun = false;

	public GameObject gun_source;
	/// <summary>
	/// Extra local offset and rotation, applied only while the weapon sits on item_s.
	/// </summary>
	public Vector3 weapon_pos = new Vector3();
	public Vector3 weapon_ang = new Vector3();
	internal GameObject gun_target;
	/// <summary>
	/// Smoothed aim point that eases toward gun_target; the arm and head rotations aim at this
	/// point rather than at the target itself.
	/// </summary>
	internal Vector3 gun_target_pos = new Vector3();

	/// <summary>
	/// Rises from 0 to 1 after a target change, at 5 per second with a target and 3 without. Firing
	/// needs it at 1, and reaching 1 with no target holsters the gun.
	/// </summary>
	private float new_target_timer = 0;

	/// <summary>
	/// Blend weights, 0 to 1, for turning the left and right arm toward the aim angle; the arm
	/// holding the gun rises at 5 per second and the other falls at 2.
	/// </summary>
	private float l_gun_lerp = 0;
	private float r_gun_lerp = 0;

	/// <summary>
	/// Climbs by 10 per second up to 1 during a crash; ground contact is acted on only once it
	/// reaches 1, about 0.1 s after it starts climbing from 0.
	/// </summary>
	internal float biker_crash_timer = 0;

	public float b_scale = 1f;

	private Vector3 old_pos;

	internal GameObject phus_ball;

	/// <summary>
	/// Seconds left to emit burning effects; Update counts it down.
	/// </summary>
	internal float burning = 0f;
	
	public _prt prt;

	public SkinnedMeshRenderer MeshR;
	
	/// <summary>
	/// Speeds up several clips and sets boat_jump to play backwards at half speed, then finds the
	/// item, hand and head bones by fixed hierarchy paths; a missing path throws here. Only the
	/// player's hero gets a weapon instance, parked on item_s and hidden when enable_gun is off. It
	/// also spawns a reflection that follows this transform and an inactive phus_ball 0.15 above
	/// the feet for later crashes.
	/// </summary>
	void Start ()
	{

		GetComponent<Animation>()["run"].speed = 1.5f;
		GetComponent<Animation>()["wake_up"].speed = 1.5f;
		GetComponent<Animation>()["off_bike"].speed = 1.5f;
		GetComponent<Animation>()["boat_jump"].speed = -0.5f;

		prt.item_s = transform.Find("root/spine/item_s").gameObject;
		prt.item_l = transform.Find("root/spine/spine_l/lh1/lh2/item_l").gameObject;
		prt.item_r = transform.Find("root/spine/spine_r/rh1/rh2/item_r").gameObject;
		
		prt.hend_l = transform.Find("root/spine/spine_l/lh1").gameObject;
		prt.hend_r = transform.Find("root/spine/spine_r/rh1").gameObject;
		
		
		prt.head = transform.Find("root/spine/head").gameObject;

		// Falls back to the shared default gun prefab when none is set in the inspector.
		if (!gun_source) {
			gun_source = GameState.InstanceContent.weapon.gun;
		}
		
		if (GameState.Player.Hero == gameObject)
		{
			weapon = Instantiate (gun_source, transform.position, Quaternion.identity) as GameObject;
			weapon_to_item(prt.item_s);
		}

		if (!enable_gun)
		{
			if (weapon)
			{
				weapon.active = false;
			}
		}

		GameObject _g = Instantiate (GameState.InstanceContent.specials.biker_reflect, transform.position, Quaternion.identity) as GameObject;
		_g.GetComponent<npc_reflect>().obj = transform;
		_g.GetComponent<npc_reflect>().scale_source = transform;

		phus_ball = Instantiate (GameState.InstanceContent.npc_phys_boll, transform.position+
		                        new Vector3(0, 0.15f, 0), Quaternion.identity) as GameObject;
		phus_ball.active = false;
	}
	
	/// <summary>
	/// Reparents the weapon to the given bone and zeroes its local pose, so it sits at the bone's
	/// origin; the weapon_pos and weapon_ang offsets are added only for item_s. Does nothing while
	/// weapon is unset, and Start creates a weapon only for the hero.
	/// </summary>
	public void weapon_to_item(GameObject item)
	{
		if (weapon) {
			weapon.transform.parent = item.transform;
			weapon.transform.localPosition = new Vector3();
			weapon.transform.localEulerAngles = new Vector3();
			
			if (item == prt.item_s)
			{
				weapon.transform.localPosition += weapon_pos;
				weapon.transform.localEulerAngles += weapon_ang;
			}
		}
	}
	
	
	/// <summary>
	/// Crash handling runs before control_go_to, so a go_to that turns into a crash this frame is
	/// first handled next frame.
	/// </summary>
	void Update ()
	{
		control_biker_stay();
		control_biker_ride();
		
		control_crash_bike();
		control_biker_tag();
		control_go_to();
		
		if (burning > 0)
		{
			burning -= Time.deltaTime;
			
			// The integer Random.Range(0, 4) returns 0 to 3, so about one frame in four spawns a
			// burning effect.
			if (Random.Range(0, 4) == 0)
			{
				GameState.POOL.add_burning(transform.position);
			}
		}
	}
	
	/// <summary>
	/// Picks the riding clip from the bike's speed: on_bike between 2.5 and 5, on_bike_stay below
	/// 2.5; at exactly 2.5, or at 5 and above, the current clip is left alone. bike must be set
	/// whenever the mode is ride_bike.
	/// </summary>
	void control_biker_ride()
	{
		if (biker_do == _biker_do.ride_bike)
		{
			Animation _a = GetComponent<Animation>();

			if (bike.GetComponent<bike>().cur_movement_speed > 2.5f
			    & bike.GetComponent<bike>().cur_movement_speed < 5f)
			{
				_a.CrossFade("on_bike", 0.2f);
			}
			
			if (bike.GetComponent<bike>().cur_movement_speed < 2.5f)
			{
				_a.CrossFade ("on_bike_stay", 0.2f);
			}
		}
	}
	
	/// <summary>
	/// Walks the rider to go_to_pos. A rider still seated stays on while the bike moves faster than
	/// 2 and otherwise dismounts with off_bike. Once off the bike, or parented under an object
	/// named NUI_Go, each frame it turns toward the target, moves, snaps to the ground and switches
	/// to stay within 0.1; losing the ground outside river zones starts a crash instead.
	/// </summary>
	void control_go_to()
	{
		if (biker_do == _biker_do.go_to)
		{
			Animation _a = GetComponent<Animation>();
			
			if (bike)
			{
				GameObject _bhp = bike.GetComponent<bike>().hero_place;
				if (transform.parent == _bhp.transform)
				{
					if (bike.GetComponent<bike>().cur_movement_speed > 2f)
					{
						if (this.bike.GetComponent<bike>().cur_movement_speed > 2.5f)
						{
							_a.CrossFade("on_bike", 0.2f);
						}
						else
						{
							_a.CrossFade ("on_bike_stay", 0.2f);
						}
					}
					else
					{
						// Unparenting and keeping only the yaw leaves the rider upright after the
						// tilted seat.
						transform.parent = null;
						transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
						_a.Play("off_bike");
					}
				}
				
			}
			
			if (!bike || transform.parent == null || (transform.parent && transform.parent.name == "NUI_Go"))
			{
				float _a1 = go_to_pos.x - transform.position.x;
				float _a2 = go_to_pos.z - transform.position.z;
				
				// Atan2(dx, dz) is the heading from +z in radians; 57.29578 turns it into degrees,
				// and 90 is taken off for this model's facing. Example: a target straight ahead on
				// +z gives 0, so _ang is -90.
				float _ang = Mathf.Atan2(_a1, _a2) * 57.29578f - 90;
				
				// Sine of the heading error, using 0.01745329 radians per degree; it shrinks
				// toward zero as the rider lines up, so the turn eases off.
				float _dangle = Mathf.Sin((_ang - transform.eulerAngles.y) * 0.01745329f);
				
				// During the first 65% of off_bike the turn rate drops from 25 to 5, except in
				// river zones.
				if (_a["off_bike"].normalizedTime < 0.65f & _a.IsPlaying("off_bike"))
				{
					if (GameState.Levels.cur_zone_type == levels.zones_types.river)
					{
						transform.eulerAngles += new Vector3(0, _dangle * 25, 0);
					}
					else
					{
						transform.eulerAngles += new Vector3(0, _dangle * 5, 0);
					}
				}
				else
				{
					transform.eulerAngles += new Vector3(0, _dangle * 25, 0);
				}

				// Since _ang - 90 is the target heading turned by 180 degrees, _dir is the unit
				// vector pointing away from the target, and subtracting it moves the rider toward
				// the target.
				Vector3 _dir = new Vector3(Mathf.Sin((_ang - 90) * 0.01745329f), 0,
				                          Mathf.Cos((_ang - 90) * 0.01745329f));
				
				// Riders scaled above 1.5 move twice as far per frame and skip ground snapping
				// below.
				if (transform.localScale.x > 1.5f)
				{
					_dir *= 2;
				}
				
				
				if (GameState.Levels.cur_zone_type != levels.zones_types.river)
				{
					if (_a["off_bike"].normalizedTime < 0.65f & _a.IsPlaying("off_bike"))
					{
						// The rider walks at 1 unit per second through the first 65% of the
						// dismount, then runs at 4.
						transform.position -= _dir * Time.deltaTime;
					}
					else
					{
						transform.position -= _dir * Time.deltaTime * 4;
					}
				}
				
				if (transform.localScale.x < 1.5f)
				{
					RaycastHit hit;
					// Casts 10 units down from 1 above the feet and snaps to the hit. No hit
					// outside a river means the rider walked off an edge: it is lifted slightly
					// and launched into a crash, 2 units per second toward the target and 0.5
					// upward, with a random spin.
					if (Physics.Raycast(transform.position+new Vector3(0, 1, 0), -Vector3.up, out hit, 10))
					{
						transform.position = hit.point;
					}
					else if (GameState.Levels.cur_zone_type != levels.zones_types.river)
					{
						transform.position += new Vector3(0, 0.025f, 0);
						
						biker_velocity = -_dir * 2 + new Vector3(0, 0.5f, 0);
						biker_angvelocity = new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), Random.Range(-1f,1f)) * 2f;
						biker_euler = transform.eulerAngles;
						
						biker_do = _biker_do.crash;
					}
				}
				
				
				Vector2 _d = new Vector2(go_to_pos.x - transform.position.x, go_to_pos.z - transform.position.z);
				
				// The arrival check ignores height and compares only x and z.
				if (_d.magnitude < 0.1f)
				{
					biker_do = _biker_do.stay;
				}
				else if (GameState.Levels.cur_zone_type == levels.zones_types.river)
				{
					// River zones move the rider here instead, always at 4 per second even while
					// dismounting, and bike must be set for the height blend below.
					transform.position -= _dir * Time.deltaTime * 4;
					
					// River boarding: _bd is the bike's distance and _t the rider's distance to
					// the target, each reduced by 1.5 and clamped to 0..25. Their ratio _lr goes
					// from 1 at the start to 0 on arrival. It blends height from a hop above the
					// bike down to the target height. With the bike at the target (_bd 0) the
					// rider is on arrival.
					float _bd = Mathf.Clamp(
					(new Vector2(bike.transform.position.x - go_to_pos.x, bike.transform.position.z - go_to_pos.z)).magnitude - 1.5f, 0, 25);
					float _t = Mathf.Clamp(
					(new Vector2(transform.position.x - go_to_pos.x, transform.position.z - go_to_pos.z)).magnitude - 1.5f, 0, 25);
					float _lr = _bd > 0 ? _t / _bd : 0;
					
					// Example: a bike 11.5 from the target gives _bd 10, a rider 6.5 away gives _t
					// 5, so _lr is 0.5 and the height ends halfway between go_to_pos.y and the
					// bike's height plus 2.5.
					transform.position = Vector3.Lerp(new Vector3(transform.position.x, go_to_pos.y,
					                                             transform.position.z),
					                                 new Vector3(transform.position.x,
					            bike.transform.position.y+5-_lr*5, transform.position.z), _lr);

					// скачки для весла
					if (_lr < 0.1f)
					{
						// Below 0.1 the hop is nearly finished, so the run clip takes over.
						_a.CrossFade("run", 0.1f);
					}
					else
					{
						_a.CrossFade("boat_jump", 0.3f);
					}
				}
				else
				{
					// Outside rivers the run clip starts only after 65% of off_bike, matching the
					// speed change above.
					if (_a["off_bike"].normalizedTime > 0.65f)
					{
						_a.CrossFade("run", 0.2f);
					}
				}			
			}
		}
	}
	
	
	/// <summary>
	/// Runs after animation has posed the bones each frame, so the seat, arm, head and shadow
	/// changes made here are the ones rendered.
	/// </summary>
	void LateUpdate()
	{
		control_ride_bike();
		
		// Head size follows the level's cur_head_size through quavevan.Berp with the bounds 1 and
		// 3, the same value on every axis.
		prt.head.transform.localScale = new Vector3(quavevan.Berp(1, 3, GameState.Levels.cur_head_size),quavevan.Berp(1, 3, GameState.Levels.cur_head_size),quavevan.Berp(1, 3, GameState.Levels.cur_head_size));
		
		control_shadow();
	}
	
	
	
	/// <summary>
	/// A rider seated on a bike moving faster than 1.5 is untagged and drops out of searches for
	/// the human_target tag; otherwise it is tagged human_target.
	/// </summary>
	void control_biker_tag()
	{
		if (bike && transform.parent == bike.GetComponent<bike>().hero_place.transform
		    & bike.GetComponent<bike>().cur_movement_speed > 1.5f)
		{
			gameObject.tag = "Untagged";
		}
		else
		{
			gameObject.tag = "human_target";
		}
	}
	
	/// <summary>
	/// Acts only with a bike in crash mode; any other time it just deactivates phus_ball. The body
	/// follows the physics ball: while it is in the air it plays crash_falling, on fast ground
	/// contact it slides with crash_sonic, and on slow contact it lies dead or sinks into sands.
	/// Dropping below -0.5 either puts it back on ground found by a raycast or ends in a splash and
	/// deactivation.
	/// </summary>
	void control_crash_bike()
	{
		if (bike && biker_do == _biker_do.crash)
		{
			// In a duel mission, a crashed non-hero rider within 1 unit of the hero's intact bike
			// is crushed: effects spawn, the hero's bike bounces and gets god_culldown, score is
			// added, and the rider is moved to x -100 and deactivated.
			if (gameObject != GameState.Player.Hero)
			{
				if (!GameState.Player.Hero_bike.crashed())
				{
					if ((GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt08_duel>())
					    || (GameState.Levels.last_mission && GameState.Levels.last_mission.GetComponent<mt08_duel>()))
					{
						Vector3 _vec = transform.position - GameState.Player.HeroBikeT.position;

						if (_vec.magnitude < 1)
						{
							GameState.POOL.add_skeleton_bones(transform.position, 10);
							GameState.POOL.add_hit_obstacle(transform.position);
							GameState.Player.Hero_bike.jump_up();
							GameState.Player.Hero_bike.culldown_color = Color.white;
							
							// Only raises god_culldown to 1 and never shortens a longer one
							// already running.
							if (GameState.Player.Hero_bike.god_culldown < 1)
							{
								GameState.Player.Hero_bike.god_culldown = 1f;
							}
							
							transform.position = new Vector3(-100, 0, 0);
							quavevan.add_cur_score("crushed_combat");

							if (phus_ball) {
								phus_ball.active = false;
							}

							gameObject.active = false;
						}
					}
				}
			}
			
			if (phus_ball) {
				Animation _a = GetComponent<Animation>();
				
				Rigidbody _p = phus_ball.GetComponent<Rigidbody>();
				SphereCollider _p_s_c = phus_ball.GetComponent<SphereCollider>();
				float _s = transform.localScale.x;
				
				// On an air-type bike the ball's x drift eases toward -1 and its z drift toward 0.
				// Once it reaches y 0 it is held there with no vertical speed, levelled, and
				// crash_falling slows to a quarter.
				if (bike.GetComponent<bike>().Ttype == global::bike._Ttype.air) {
					if (_p.position.y > 0) {
						_p.velocity = new Vector3(Mathf.Lerp(_p.velocity.x, -1, Time.deltaTime),
						                          _p.velocity.y,
						                          Mathf.Lerp(_p.velocity.z, 0, Time.deltaTime));
						_s = 1 + _p.position.y*0.03f;
					}

					else {
						phus_ball.transform.eulerAngles = Quaternion.Lerp(Quaternion.Euler(phus_ball.transform.eulerAngles),
						                                                  Quaternion.Euler(new Vector3(0, phus_ball.transform.eulerAngles.y, 0)),
						                                                  Time.deltaTime * 10).eulerAngles;
						_a["crash_falling"].speed = 0.25f;
						_s = Mathf.Clamp(_s - Time.deltaTime*0.1f, 0.1f, 1);
						_p.velocity = new Vector3(Mathf.Lerp(_p.velocity.x, -1, Time.deltaTime),
						                          0,
						                          Mathf.Lerp(_p.velocity.z, 0, Time.deltaTime));
						_p.position = new Vector3(_p.position.x,
						                          0,
						                          _p.position.z);
					}
					_p.angularVelocity = Vector3.Lerp(_p.angularVelocity, new Vector3(), Time.deltaTime);
				}




				biker_crash_timer = Mathf.Clamp(biker_crash_timer + Time.deltaTime*10, 0, 1);

				RaycastHit _hit;
				// A sphere of radius 0.2 cast 0.1 down from the ball's centre tests for ground
				// contact.
				Physics.SphereCast(phus_ball.transform.position, 0.2f, Vector3.down, out _hit, 0.1f);

				if (_hit.transform && biker_crash_timer == 1) {
					// Horizontal ball speed, halved and capped at 2, sets the crash_sonic rate.
					// Above 0.75, meaning a ball faster than 1.5, the body slides. Example: a
					// horizontal speed of 3 gives 1.5.
					float _vel_cr = Mathf.Clamp((new Vector2(_p.velocity.x, _p.velocity.z)).magnitude*0.5f, 0, 2);
					_a["crash_sonic"].speed = _vel_cr;

					if (_vel_cr > 0.75f) {
						float _va = Mathf.Atan2(_p.velocity.x, _p.velocity.z) * 57.29578f - 90;
						
						transform.eulerAngles = new Vector3(0, _va, 0);
						transform.eulerAngles = phus_ball.transform.eulerAngles;
						
						
						_a.CrossFade("crash_sonic", 0.2f);
						
						transform.position = phus_ball.transform.position;

						_p.angularVelocity = Vector3.Lerp(_p.angularVelocity, new Vector3(), Time.deltaTime*2.5f);
					}
					else {
						RaycastHit _hit_2;
						if (_p_s_c.enabled
						    && Physics.Raycast(phus_ball.transform.position+new Vector3(0, 0.25f, 0), -Vector3.up, out _hit_2, 1)) {

							// Landing on an object named sands sinks the body toward 1 unit below
							// the ball and makes the ball kinematic, so it stops moving.
							if (_hit_2.transform.name == "sands") {
								transform.position = Vector3.Lerp(transform.position, phus_ball.transform.position - new Vector3(0, 1f, 0), Time.deltaTime);
								_a.CrossFade("crash_falling", 0.1f);
								
								_p.isKinematic = true;
							}
							else {
								// After a move of one unit along the body's own up, being below
								// the ball means that up points down, so the body is laid on its
								// back with a 180 degree roll; otherwise it lies upright.
								float _dead_angle = 0;

								transform.Translate(Vector3.up);
								if (transform.position.y <
							    phus_ball.transform.position.y)
									_dead_angle = 180;

								transform.position = phus_ball.transform.position;
								
								transform.eulerAngles = Quaternion.Lerp(Quaternion.Euler(transform.eulerAngles),
								                                        Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, _dead_angle)),
								                                        Time.deltaTime*10).eulerAngles;
								
								transform.position = phus_ball.transform.position;
								
								_a.CrossFade("crash_dead", 0.2f);
								
								_p.angularVelocity = Vector3.Lerp(_p.angularVelocity, new Vector3(), Time.deltaTime*25);
							}
						}
					}
				}
				else {
					// While airborne, or before the timer reaches 1, the body copies the ball's
					// position and rotation.
					transform.position = phus_ball.transform.position;
					
					biker_euler += biker_angvelocity;
					
					transform.eulerAngles = phus_ball.transform.eulerAngles;
					
					_a.CrossFade("crash_falling", 0.1f);
				}
				
				// The mask is every layer except 9. Ground within 2 units under a point 1 above
				// the body puts the ball 0.5 above it; otherwise a splash spawns at y -0.25 and
				// both ball and rider are deactivated.
				if (transform.position.y < -0.5f) {
					int _ma = 1 << 9;
					_ma = ~_ma;
					
					if (Physics.Raycast(transform.position+new Vector3(0, 1, 0), -Vector3.up, out _hit, 2, _ma)
					    && _p_s_c.enabled) {
						phus_ball.transform.position = new Vector3(transform.position.x,
						                                           _hit.point.y+0.5f, transform.position.z);
						transform.position = phus_ball.transform.position;
					}
					else {
						GameState.POOL.add_splash(new Vector3(transform.position.x, -0.25f, transform.position.z));
						
						if (phus_ball) {
							phus_ball.active = false;
						}
						gameObject.active = false;
					}
				}
			}
		}
		else if (phus_ball) {
			phus_ball.active = false;
		}
	}
	
	/// <summary>
	/// Plays stand unless wake_up is still playing, and keeps riders scaled below 1.5 snapped to
	/// ground within 2 units below a point 1 above the feet.
	/// </summary>
	void control_biker_stay()
	{
		if (biker_do == _biker_do.stay)
		{
			if (!GetComponent<Animation>().IsPlaying("wake_up")) {
				GetComponent<Animation>().CrossFade("stand");
			}
			
			RaycastHit _hit;
			if (transform.localScale.x < 1.5f
			    && Physics.Raycast(transform.position + new Vector3(0, 1, 0), -Vector3.up, out _hit, 2)) {
				transform.position = _hit.point;
			}
		}
	}
	
	
	
	/// <summary>
	/// Plays a shot and restarts the cooldown. With opp_fire the aim point is shot_target minus ten
	/// times the camera's wiev_vec, and a match with the duel opponent's heading costs the opponent
	/// a life. Otherwise the trail goes to a jittered point on ene and the npc_life on ene's parent
	/// loses one life and gets a knockback of 2 away from this rider.
	/// </summary>
	public void fire(GameObject ene)
	{
		GameState.Audio.play_rnd(GameState.Audio.FX.shot);
		attack_timer = 1;
		
		if (opp_fire) {
			Vector3 _fpos = GameState.Player.shot_target.transform.position - GameState.cam_root_s.wiev_vec * 10;
			
			
			if (GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt08_duel>())
			{
				mt08_duel _md = GameState.Levels.current_mission.GetComponent<mt08_duel>();
				
				if (_md.opponent)
				{
					Transform _t = _md.opponent.transform;
					
					float _a1 = Mathf.Atan2(
					_fpos.x - transform.position.x,_fpos.z - transform.position.z);

					float _a2 = Mathf.Atan2(_t.position.x - transform.position.x,_t.position.z - transform.position.z);

					// Compares the cosines of the two headings from this rider; a difference under
					// 0.1 counts as on target. Example: both straight ahead on +z gives 1 minus 1,
					// which is 0.
					float _da = Mathf.Abs(Mathf.Cos(_a1) - Mathf.Cos(_a2));

					if (_da < 0.1f) {
						_fpos = _t.position + new Vector3(0, 0.5f, 0);

						_md.cur_life -= 1;
						GameState.POOL.add_minus_heart(_md.opponent.transform.position);
						_md.combat_hit_culldown = 1;

						GameObject _b = quavevan.bbike(_md.opponent);
						bike _b_s = _b.GetComponent<bike>();
						_b_s.speed_UP = 0.5f;
						_b_s.cur_speed_UP = 1;

						GameState.POOL.add_hit_obstacle(_fpos);

						
						if (_md.cur_life < 1) {
							GameState.POOL.hide_all_bomb_drop_place();
							GameState.PhotoCam.prepare_shot("duel_hit_op");
							
							GameState.MenuUi.slomo_timer = 1f;

							_b_s.god = false;
							// The push runs from this rider toward the opponent's bike with x
							// scaled by 0.1 and y by 0.25; it is normalized, doubled, and 90% of
							// the bike's velocity is added, so it points mostly along z.
							_b_s.crash((new Vector3(
								(_b.transform.position.x - transform.position.x) * 0.1f ,
								(_b.transform.position.y - transform.position.y) * 0.25f,
								_b.transform.position.z - transform.position.z
							)).normalized * 2f + _b_s.bike_velocity * 0.9f);


							// On the opponent's last life the bike is crashed and passed to
							// switch_biker_AI with false.
							GameState.Player.switch_biker_AI(_b, false);

							quavevan.add_cur_score("kill_combat");
						}
						else
						{
							quavevan.add_cur_score("hit_combat");
						}
					}
					else {
						// A miss carries the trail 7 units past the aim point along the shot
						// direction, plus 0.5 up.
						_fpos += ((_fpos - transform.position).normalized * 7) + new Vector3(0, 0.5f, 0);
					}
				}
			}
			
			GameState.POOL.add_train_bullet_holes(_fpos);
			
			// The pooled trail is deactivated and reactivated, placed 0.05 above the gun, aimed at
			// the target point and stretched along z to that distance; it is then shifted by ten
			// times wiev_vec after the length is set.
			GameState.POOL.GunTrail.active = false;
			GameState.POOL.GunTrail.transform.position = weapon.transform.position + new Vector3(0, 0.05f, 0);
			GameState.POOL.GunTrail.active = true;
			GameState.POOL.GunTrail.transform.LookAt(_fpos);
			
			GameState.POOL.GunTrail.transform.localScale = new Vector3(1, 1,
			                                                    (GameState.POOL.GunTrail.transform.position - _fpos).magnitude);
			GameState.POOL.GunTrail.transform.position += GameState.cam_root_s.wiev_vec * 10;
		}
		else {
			Vector3 _fpos = ene.transform.position + new Vector3(Random.Range(-1f, 1f),
			                                                     Random.Range(-1f, 1f),
			                                                     Random.Range(-1f, 1f))*0.2f;
			
			GameState.POOL.GunTrail.active = false;
			GameState.POOL.GunTrail.transform.position = weapon.transform.position + new Vector3(0, 0.05f, 0);
			GameState.POOL.GunTrail.active = true;
			GameState.POOL.GunTrail.transform.LookAt(_fpos);
			
			GameState.POOL.GunTrail.transform.localScale = new Vector3(1, 1,
			                                                    (GameState.POOL.GunTrail.transform.position - _fpos).magnitude);
			GameState.POOL.GunTrail.transform.position += GameState.cam_root_s.wiev_vec * 10;
			
			GameState.Audio.play_rnd(GameState.Audio.SPECIAL.kill_skelet);
			
			ene.transform.parent.GetComponent<npc_life>().life --;
			ene.transform.parent.GetComponent<npc_life>().death_vel = (
				(ene.transform.position - transform.position).normalized*2);
		}
	}

	/// <summary>
	/// Casts 1.75 units forward and backward along world z from the bike; a hit puts the bike
	/// exactly 1.75 from the obstacle. The forward check runs first, so the backward cast starts
	/// from the moved position.
	/// </summary>
	void temp_check_bike_close() {
		float _d = 1.75f;
		RaycastHit _hit;

		if (Physics.Raycast(bike.transform.position, new Vector3(0, 0, 1).normalized, out _hit, _d)) {
			bike.transform.position = _hit.point - new Vector3(0, 0, _d);
		}

		if (Physics.Raycast(bike.transform.position, new Vector3(0, 0, -1).normalized, out _hit, _d)) {
			bike.transform.position = _hit.point + new Vector3(0, 0, _d);
		}
	}

	/// <summary>
	/// Parents the rider to the bike's hero_place with zero local offset and rotation, so from then
	/// on it moves with the bike, and starts on_bike.
	/// </summary>
	public void biker2bike()
	{
		GameObject _bhp = bike.GetComponent<bike>().hero_place;
		transform.parent = _bhp.transform;
		transform.localPosition = new Vector3();
		transform.localEulerAngles = new Vector3();
		GetComponent<Animation>().Play("on_bike");
	}
	
	/// <summary>
	/// Mounting logic for ride_bike. A rider parented elsewhere first dismounts. Farther than 1
	/// from the bike it turns and runs to it and starts jump_on_bike on arrival. Within 1 it is
	/// pulled to hero_place and, once no clip plays, seated with the bike enabled and reset. A
	/// seated rider with a weapon aims through control_weapon unless the bike is air-type.
	/// </summary>
	void control_ride_bike()
	{
		if (bike) {
			bike.transform.parent = null;
		}
		if (bike && biker_do == _biker_do.ride_bike)
		{
			Animation _a = GetComponent<Animation>();
			
			GameObject _bhp = bike.GetComponent<bike>().hero_place;
			
			if (transform.parent != _bhp.transform)
			{
				if (transform.parent)
				{
					transform.parent = null;
					transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
					_a.Play("off_bike");
				}
				else
				{
					Vector3 _d = transform.position - bike.transform.position;
					
					if (_d.magnitude > 1)
					{
						float _a1 = bike.transform.position.x - transform.position.x;
						float _a2 = bike.transform.position.z - transform.position.z;
						
						// Same heading and turn rule as control_go_to, with the bike as the
						// target.
						float _ang = Mathf.Atan2(_a1, _a2) * 57.29578f - 90;
						
						float _dangle = Mathf.Sin((_ang - transform.eulerAngles.y) * 0.01745329f);
						
						
						if (_a["off_bike"].normalizedTime < 0.65f & _a.IsPlaying("off_bike"))
						{
							if (GameState.Levels.cur_zone_type == levels.zones_types.river)
							{
								transform.eulerAngles += new Vector3(0, _dangle * 25, 0);
							}
							else
							{
								transform.eulerAngles += new Vector3(0, _dangle * 5, 0);
							}
						}
						else
						{
							transform.eulerAngles += new Vector3(0, _dangle * 25, 0);
						}
						
						Vector3 _dir = new Vector3(Mathf.Sin((_ang - 90) * 0.01745329f), 0,
						                          Mathf.Cos((_ang - 90) * 0.01745329f));
						
						transform.position -= _dir * Time.deltaTime * 4;
						
						
						if (GameState.Levels.cur_zone_type == levels.zones_types.river)
						{
							
						}
						else
						{
							_a.CrossFade("run", 0.1f);
						}
						
						if ((transform.position - bike.transform.position).magnitude <= 1)
						{
							_a.CrossFade("jump_on_bike", 0.05f);
						}
					}
					else
					{
						// The jump's progress, capped at 1, is the lerp factor each frame, so the
						// pull grows as the clip runs, and at 1 the rider lands exactly on
						// hero_place.
						float _t = _a["jump_on_bike"].normalizedTime * 1f;
						
						if (_t > 1)
						{
							_t = 1;
						}
						
						transform.position = Vector3.Lerp(transform.position, _bhp.transform.position,
						                                 _t);
						
						// Yaw turns by 10 times the sine of the gap to the seat's yaw, easing to
						// zero as they line up.
						float _da = Mathf.Sin((_bhp.transform.eulerAngles.y
						                      - transform.eulerAngles.y) * 0.01745329f);
						
						
						transform.eulerAngles += new Vector3(0, _da * 10, 0);
						
						// Seating waits until no clip is playing, which follows the end of
						// jump_on_bike.
						if (!_a.isPlaying)
						{
							biker2bike();
							bike.GetComponent<bike>().movement_enable = true;
							
							// Only while the bike's collider is solid: it becomes a kinematic
							// trigger and the bike is pushed clear of obstacles along z.
							if (!bike.GetComponent<Collider>().isTrigger) {
								bike.GetComponent<Collider>().isTrigger = true;
								bike.GetComponent<Rigidbody>().isKinematic = true;

								temp_check_bike_close();
							}
							bike.transform.eulerAngles = new Vector3(0, bike.transform.eulerAngles.y, 0);
							
							// The bike starts at rest, with its current heading set to
							// movement_angle.
							bike.GetComponent<bike>().cur_movement_speed = 0;
							bike.GetComponent<bike>().cur_movement_angle = bike.GetComponent<bike>().movement_angle;
						}
					}
				}
			}
			else
			{
				if (bike.GetComponent<bike>().movement_enable)
				{
					if (weapon)
					{
						if (bike.GetComponent<bike>().Ttype != global::bike._Ttype.air)
						{
							control_weapon();
						}
					}
					else
					{
						_a.CrossFade("on_bike", 0.2f);
					}
				}
				else
				{
					// With movement disabled, the clip follows speed: on_bike_stay below 1,
					// on_bike otherwise.
					if (bike.GetComponent<bike>().cur_movement_speed < 1)
					{
						_a.CrossFade("on_bike_stay", 0.25f);
					}
					else
					{
						_a.CrossFade("on_bike", 0.25f);
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Acts only for the hero with hero_lifes empty and no god_culldown or shield time left. An
	/// equipped gun becomes a dropped copy at the weapon's pose and is hidden, with old_enable_gun
	/// set; without a gun, old_enable_gun is cleared.
	/// </summary>
	public void drop_weapon()
	{
		if (GameState.Player.Hero == gameObject) {
			if (GameState.Player.hero_lifes.Count <= 0
			    & GameState.Player.Hero_bike.god_culldown <= 0 & GameState.Player.Hero_shield_active <= 0) {
				if (enable_gun) {
					GameObject _drg = Instantiate(gun_source, weapon.transform.position,
					                        Quaternion.Euler(weapon.transform.eulerAngles)) as GameObject;
					
					_drg.GetComponent<droped_gun>().enabled = true;
					
					old_enable_gun = true;
					enable_gun = false;
					weapon.active = false;
				}
				else {
					old_enable_gun = false;
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Places the shadow under prt.root with a 10-unit downward ray from 0.25 above it that skips
	/// layers 9 and 2; the shadow sits 0.05 off the surface and aligned to it, or lies flat at y
	/// -0.35 when the ray misses. With the root above y 10 the shadow is parked at x -50.
	/// </summary>
	void control_shadow()
	{
		if (prt.root.position.y < 10) {
			int _m = 1 << 9 | 1 << 2;
			_m = ~_m;
			
			RaycastHit _hit;
			if (Physics.Raycast(prt.root.position+new Vector3(0, 0.25f, 0), -Vector3.up, out _hit, 10, _m))
			{
				shadow.position = _hit.point + _hit.normal*0.05f;
				shadow.up = _hit.normal;
			}
			else
			{
				shadow.position = new Vector3(prt.root.position.x, -0.35f, prt.root.position.z);
				shadow.eulerAngles = new Vector3(0, 90, 0);
			}
			
			// Example: a root at -0.2 with no ground hit gives 1 - 1 + 0.35, which is 0.35; a root
			// near the ground gives more than 1, which is clamped to 1.
			float _scale = Mathf.Clamp(1 + prt.root.position.y*5 - shadow.position.y , 0, 1);
			shadow.localScale = new Vector3(_scale, _scale, _scale);
		}
		else {
			shadow.position = new Vector3(-50, 0, 0);
		}
	}


	/// <summary>
	/// Runs only while the rider is seated and armed. With enable_gun on, it shows the weapon and
	/// re-picks a target while the cooldown is 0. It moves the gun to the hand on the target's
	/// side, blends the arms and head toward the smoothed aim point, and fires at enemies. With it
	/// off, the weapon is hidden and on_bike is played on the frame it turns off.
	/// </summary>
	void control_weapon() {
		
		if (enable_gun)
		{
			opp_fire = false;
			if (gun_target && gun_target.GetComponent<biker>()) {
				opp_fire = true;
			}

			// A returning weapon starts at 1.5 after a drop and at 5 otherwise; the lerp below
			// eases it to 1.5 at rate 15, so a new gun shrinks into the hand.
			if (!weapon.active)
			{
				if (old_enable_gun)
				{
					weapon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				}
				else
				{
					weapon.transform.localScale = new Vector3(5, 5, 5);
				}
			}
			
			weapon.active = true;
			weapon.transform.localScale = Vector3.Lerp(weapon.transform.localScale,
			                                           new Vector3(1.5f, 1.5f, 1.5f), Time.deltaTime*15);

			Animation _a = GetComponent<Animation>();

			if (attack_timer == 0) {
				GameObject _lgt = gun_target;
				
				// The target is dropped when it is missing, inactive or beyond attack_range; a
				// duel target is kept at any range.
				if ((!gun_target || !gun_target.active || (attack_range < ((gun_target.transform.position - transform.position).magnitude) & !opp_fire)))
				{
					gun_target = null;
				}
				
				if (!gun_target) {
					GameObject[] _gts = GameObject.FindGameObjectsWithTag("ene_target");
					float _mp = 0;

					foreach (GameObject _g in _gts) {
						// _ga works out to dx divided by distance; under 0.5 rules out candidates
						// lying mostly toward +x. Example: a candidate straight along +x gives a
						// heading of 90, so cos(0) is 1 and it is excluded.
						float _ga = Mathf.Cos((Mathf.Atan2(_g.transform.position.x
						                                 - transform.position.x,
						                                 _g.transform.position.z
						                                 - transform.position.z) * 57.29578f - 90) * 0.01745329f);

						// Among enemies below y 0.75, farther than 2 and within range, the
						// farthest one passing the direction test wins, because _mp keeps the
						// largest distance seen.
						if (_g.transform.position.y < 0.75f
						    & attack_range > (_g.transform.position - transform.position).magnitude
						    & _ga < 0.5f
						    & (_g.transform.position - transform.position).magnitude > _mp && (_g.transform.position - transform.position).magnitude > 2) {
							gun_target = _g;
							_mp = (_g.transform.position - transform.position).magnitude;
						}
					}
				}
				
				// A target found after having none pulls gun_target_pos toward it by the current
				// new_target_timer.
				if (!_lgt && gun_target)
				{
					gun_target_pos = Vector3.Lerp(gun_target_pos, gun_target.transform.position,
					                              new_target_timer);
				}
				
				if (_lgt != gun_target)
				{
					new_target_timer = 0;
				}
			}
			
			
			
			float _angle = 0;
			
			if (gun_target)
			{
				new_target_timer = Mathf.Clamp(new_target_timer + Time.deltaTime*5, 0, 1);
				
				gun_target_pos = Vector3.Lerp(gun_target_pos, gun_target.transform.position, new_target_timer);
				
				// _va is the heading to the target. _sa, its sine relative to the bike's yaw,
				// picks the hand by its sign. _b, the cosine of _va, must be below 0.5 to fire.
				float _va = Mathf.Atan2(gun_target.transform.position.x - transform.position.x,
				                       gun_target.transform.position.z - transform.position.z) * 57.29578f - 90;
				
				float _vb_sa = Mathf.Cos((_va - bike.transform.eulerAngles.y) * 0.01745329f);
				float _sa     = Mathf.Sin((_va - bike.transform.eulerAngles.y) * 0.01745329f);
				
				
				float _b = Mathf.Cos(_va * 0.01745329f);


				if (weapon.transform.parent == prt.item_s.transform)
				{
					if (_sa < 0)
					{
						weapon_to_item(prt.item_l);
					}
					else
					{
						weapon_to_item(prt.item_r);
					}
				}
				
				// Switching hands needs _sa below -0.75 for right to left and above 0.25 for left
				// to right, so a target near the middle does not swap the gun every frame.
				if (weapon.transform.parent == prt.item_r.transform & _sa < -0.75f)
				{
					weapon_to_item(prt.item_l);
				}
				
				if (weapon.transform.parent == prt.item_l.transform & _sa > 0.25f)
				{
					weapon_to_item(prt.item_r);
				}
				
				if (weapon.transform.parent == prt.item_l.transform)
				{
					_a.CrossFade("on_bike_shot_l", 0.05f);
				}
				
				if (weapon.transform.parent == prt.item_r.transform)
				{
					_a.CrossFade("on_bike_shot_r", 0.05f);
				}
				
				// An automatic shot needs the aim settled at 1, the cooldown at 0, _b under 0.5
				// and a non-duel target.
				if (new_target_timer == 1 & attack_timer == 0 & _b < 0.5f & !opp_fire)
				{
					fire(gun_target);
				}
			}
			else
			{
				new_target_timer = Mathf.Clamp(new_target_timer + Time.deltaTime*3, 0, 1);
				
				// With no target, once new_target_timer climbs back to 1 the gun goes back to
				// item_s and on_bike plays.
				if (new_target_timer == 1)
				{
					weapon_to_item(prt.item_s);
					_a.Play("on_bike");
				}
			}
			
			
			
			// The aim angle uses the smoothed gun_target_pos, so it holds the last aim point while
			// there is no target.
			_angle = Mathf.Atan2(gun_target_pos.x - transform.position.x,
			                    gun_target_pos.z - transform.position.z) * 57.29578f - 90;
			
			if (gun_target)
			{
				if (weapon.transform.parent == prt.item_l.transform)
				{
					l_gun_lerp = Mathf.Clamp(l_gun_lerp + Time.deltaTime*5, 0, 1);
				}
				else
				{
					l_gun_lerp = Mathf.Clamp(l_gun_lerp - Time.deltaTime*2, 0, 1);
				}
				
				if (weapon.transform.parent == prt.item_r.transform)
				{
					r_gun_lerp = Mathf.Clamp(r_gun_lerp + Time.deltaTime*5, 0, 1);
				}
				else
				{
					r_gun_lerp = Mathf.Clamp(r_gun_lerp - Time.deltaTime*2, 0, 1);
				}
			}
			else
			{
				l_gun_lerp = Mathf.Clamp(l_gun_lerp - Time.deltaTime*3, 0, 1);
				r_gun_lerp = Mathf.Clamp(r_gun_lerp - Time.deltaTime*3, 0, 1);
			}
			
			// Each arm turns toward the aim yaw plus 180, the left one with an extra 180 on x,
			// weighted by its blend; at weight 0 the animated pose stays.
			prt.hend_l.transform.rotation = Quaternion.Lerp(
				Quaternion.Euler(prt.hend_l.transform.eulerAngles),
				Quaternion.Euler(Quaternion.AngleAxis(_angle + 180, Vector3.up).eulerAngles +
				                 new Vector3(180, 0, 0)),
				l_gun_lerp);
			
			prt.hend_r.transform.rotation = Quaternion.Lerp(
				Quaternion.Euler(prt.hend_r.transform.eulerAngles),
				Quaternion.Euler(Quaternion.AngleAxis(_angle + 180, Vector3.up).eulerAngles),
				r_gun_lerp);
			
			// Recoil bends the gun hand's first child bone. Example: with attack_timer at 0.5 the
			// left adds (0.5 - 0.2) * 100, which is 30 degrees of z, and the right adds -30; below
			// 0.2 there is no bend.
			if (attack_timer > 0)
			{
				attack_timer = Mathf.Clamp(attack_timer - Time.deltaTime*2, 0, 1);				
				
				if (weapon.transform.parent == prt.item_l.transform)
				{
					prt.hend_l.transform.GetChild(0).localEulerAngles += new Vector3(0, 0,
					                                                                 Mathf.Clamp((attack_timer - 0.2f)*100, 0, 90));
				}
				
				if (weapon.transform.parent == prt.item_r.transform)
				{
					prt.hend_r.transform.GetChild(0).localEulerAngles += new Vector3(0, 0,
					                                                                 Mathf.Clamp((attack_timer - 0.2f)*-100, -90, 0));
				}

				// A duel target is released when the cooldown ends, so the next frame picks a
				// target again.
				if (opp_fire & attack_timer <= 0) {
					gun_target = null;
				}
			}

			// The head pitches by up to 60 degrees times the sine of the aim angle, scaled by the
			// summed arm blends, which run from 0 to 2.
			prt.head.transform.localEulerAngles += -new Vector3(Mathf.Sin(_angle * 0.01745329f)*60, 0, 0)
				                                 * Mathf.Abs(l_gun_lerp+r_gun_lerp);

		}
		else
		{
			if (weapon.active)
			{
				GetComponent<Animation>().Play("on_bike");
			}
			weapon.active = false;
		}
	}

	/// <summary>
	/// phus_ball was created without a parent, so it is not destroyed along with this object and
	/// has to be destroyed here before the shared animation cleanup.
	/// </summary>
	void OnDestroy() {
		if (phus_ball) {
			Destroy(phus_ball);
		}

		quavevan.AnimationCleanup(gameObject);
	}
}
