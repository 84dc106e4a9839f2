/*
 * A pooled Unity bomb that, once dropped, moves by one of three motion modes, spins its child
 * model, counts down a life timer and checks every frame for hits on enemy targets, the player's
 * bike and the current mission's targets (duel opponent, train, general, lava). reset_bomb
 * restores all per-flight state so an instance can be reused, and Update does the work only while
 * droped is true and banged is zero. A hit either calls bang() or spawns its own explosion and
 * sets banged, after which Update hides the mesh and deactivates the object once banged passes 1.
 * check_obstacles uses check_obst so wall damage runs at most once per frame while flying.
 */
using UnityEngine;
using System.Collections.Generic;

public class bomb : MonoBehaviour {

	/// <summary>
	/// Update moves the bomb and runs hit checks only while this is true.
	/// </summary>
	internal bool droped = false;
	public bool megabomb = false;
	public GameObject megabang;
	/// <summary>
	/// Spin of child 0 around its z axis; angle_vel is multiplied by 10 per second, so a speed of
	/// 50 to 150 gives 500 to 1500 degrees per second.
	/// </summary>
	float angle = 0f;
	float angle_vel = 0f;
	/// <summary>
	/// Meaning depends on BOMBtype: a per-second velocity (times 15) for directed, and a landing
	/// point for deployed and to_point.
	/// </summary>
	internal Vector3 direct = new Vector3();
	/// <summary>
	/// Start point of the Lerp used by the deployed and to_point modes.
	/// </summary>
	internal Vector3 droped_from = new Vector3();
	
	/// <summary>
	/// Objects this bomb ignores; bang() hands this same list reference to the spawned explosion.
	/// </summary>
	internal List<GameObject> excludes = new List<GameObject>();
	/// <summary>
	/// Countdown in seconds; any mode bangs once it drops below 0, and the deployed and to_point
	/// paths derive their interpolation from it.
	/// </summary>
	internal float life = 1f;
	/// <summary>
	/// Sinking budget for directed bombs, drained 2 per second from 1, so they sink at 3 units per
	/// second for about half a second.
	/// </summary>
	float offset = 1f;
	/// <summary>
	/// Scales every proximity test: 1.5 for a normal bomb, 3 for a megabomb.
	/// </summary>
	float hit_range = 1.5f;
	
	/// <summary>
	/// 0 means live; any positive value is a fade timer that grows by deltaTime (half that for a
	/// megabomb), so the object deactivates about 1 s, or 2 s for a megabomb, after a hit.
	/// </summary>
	float banged = 0f;
	
	public TrailRenderer TR;
	public MeshRenderer MR;
	
	/// <summary>
	/// Restores every per-flight field; BOMBtype returns to directed and direct and droped_from to
	/// zero, so mode, target and start point have to be set after this call, and droped set true,
	/// before the bomb does anything.
	/// </summary>
	public void reset_bomb(bool _megabomb) {
		megabomb = _megabomb;
		MR.enabled = true;
		BOMBtype = _Btype.directed;
		droped = false;
		direct = new Vector3();
		droped_from = new Vector3();
		excludes = new List<GameObject>();
		life = 1f;
		angle = 0f;
		offset = 1f;
		hit_range = 1.5f;
		if (megabomb) hit_range = 3f;
		check_obst = false;
		banged = 0f;
		angle_vel = Random.Range(50f,150f);
		// Random.Range(0,2) on ints returns 0 or 1, so the spin direction is a coin flip.
		if (Random.Range(0,2) == 0) angle_vel = -angle_vel;
		if (TR) TR.Clear();
		megabang.active = false;
		MR.material.SetColor("_TintColor",Color.white);
	}
	
	// Use this for initialization
	void Start () {
		// Same spin randomisation as reset_bomb, for an instance used without a reset.
		angle_vel = Random.Range(50f,150f);
		if (Random.Range(0,2) == 0) angle_vel = -angle_vel;
		megabang.active = false;
	}
	
	/// <summary>
	/// Guard for check_obstacles; cleared at the start of each live frame, never after the bomb has
	/// banged.
	/// </summary>
	bool check_obst = false;
	
	/// <summary>
	/// directed flies straight along direct; deployed glides from droped_from onto a ground point;
	/// to_point arcs from droped_from to a point, used when the train deflects a bomb.
	/// </summary>
	public enum _Btype	{
		directed,
		deployed,
		to_point
	};
	
	public _Btype BOMBtype = _Btype.directed;
	
	// Update is called once per frame
	void Update () {
		float f = 0f;
		if (megabomb) {
			// f swings between 0 and 1 on unscaled time, so the megabomb pulse keeps its speed
			// during slow motion; for a normal bomb f stays 0.
			f = (Mathf.Sin(Time.unscaledTime*10f) + 1f)* 0.5f;
			// At f = 1 the tint is (6, 0.5, 0.5), a bright red flash.
			MR.material.SetColor("_TintColor",new Color(1f+f*5f,1f-f*0.5f,1f-f*0.5f,1f));
		}
		// After a hit the bomb only fades: the mesh is hidden and no movement or hit tests run.
		if (banged > 0f) {
			if (megabomb) banged += Time.deltaTime*0.5f;
			else banged += Time.deltaTime;
			MR.enabled = false;
			if (banged > 1f) gameObject.active = false;
		}
		else {
			check_obst = false;
			float new_scale = transform.localScale.x;
			// Scale eases toward 1 + f*0.5, so a megabomb pulses between 1 and 1.5 while a normal
			// bomb settles at 1.
			new_scale = Mathf.Lerp(new_scale,(1f+f*0.5f),Time.unscaledDeltaTime*10f);
			transform.localScale = new Vector3(new_scale,new_scale,new_scale);
			// Yaw follows the camera root; the spin is applied to child 0 so it does not fight
			// this.
			transform.eulerAngles = new Vector3(0f,GameState.cam_root.transform.eulerAngles.y,0f);
			if (droped) {
				angle += angle_vel*Time.deltaTime*10f;
				transform.GetChild(0).localEulerAngles = new Vector3(35f,90f,angle);
				// Kept so the river splash can fire on the one frame life crosses 1.525.
				float old_life = life;
				life -=  Time.deltaTime;
				if (BOMBtype == _Btype.directed) {
					transform.position += direct*Time.deltaTime*15f;
					// Directed bombs sink only while above y 0.5 and while offset lasts.
					if (offset > 0f && transform.position.y > 0.5f) {
						offset = Mathf.Clamp(offset-Time.deltaTime*2f,0f,10f);
						transform.position -= new Vector3(0f,3f,0f)*Time.deltaTime;
					}
					RaycastHit hit = new RaycastHit();
					// Casts from 5 above straight down for 5 units, reaching the bomb's own
					// height, and bangs over any collider named wall, wall_hit or rock.
					if (Physics.Raycast(transform.position+new Vector3(0f,5f,0f),-Vector3.up,out hit,5f))
						if (hit.transform.name == "wall" || hit.transform.name == "wall_hit" || hit.transform.name == "rock") bang();
				}
				if (BOMBtype == _Btype.deployed) {
					if (GameState.Player.HeroBikeT) {
					    // A deployed bomb bangs once the hero's bike is more than 0.5 past it in
					    // x, but only after life has fallen below 0.75.
					    if (GameState.Player.HeroBikeT.position.x-0.5f > transform.position.x  &&  life < 0.75f) bang();
					}
					// Spin decays toward rest as the bomb settles.
					angle_vel = Mathf.Lerp(angle_vel,0f,Time.deltaTime*5f);
					float fl = 0f;
					
					
					if (GameState.Levels.cur_zone_type == levels.zones_types.river) {
						
						// At life 1.525 the glide is 95% done, so the splash lands just before the
						// bomb.
						if(old_life >= 1.525f && life <= 1.525f) {
							GameState.POOL.add_splash(new Vector3(direct.x,-0.65f,direct.z));
						}
						
						fl = Mathf.Sin(Time.time*4f)*0.1f - 0.35f;
					}
					
					// With c = Clamp01((life-1.5)*2) the bomb lerps by 1-c toward direct raised by
					// (3c+fl)*2; at life 2 it sits at droped_from, at life 1.75 it is halfway
					// toward a point raised 3+2fl, and from life 1.5 on it rests at direct plus
					// 2fl.
					transform.position = Vector3.Lerp(droped_from,direct + new Vector3(0f,Mathf.Clamp01((life-1.5f)*2f)*3f+fl,0f)*2f,1f-Mathf.Clamp01((life-1.5f)*2f));
				}
				if (BOMBtype == _Btype.to_point) {
					
					mt05_train Mt05 = GameState.Levels.current_mission.GetComponent<mt05_train>();
					
					angle_vel = Mathf.Lerp(angle_vel,0f,Time.deltaTime*5f);
					float fl = 0f;
					if (GameState.Levels.cur_zone_type == levels.zones_types.river) {
						fl = Mathf.Sin(Time.time*4f)*0.1f;
					}
					// t = 1-life runs 0 to 1 as life runs 1 to 0, and the lift sin(life*180°)*2 is
					// 0 at both ends and peaks at 2 at life 0.5.
					transform.position = Vector3.Lerp(droped_from,direct + new Vector3(0f,Mathf.Sin(life*180*Mathf.Deg2Rad)+fl,0f)*2f,1f-life);
					
					if (Mt05) {
						// Keeps the bomb at least 2 units ahead of the lead car in x.
						if (transform.position.x < Mt05.Train[0].transform.position.x + 2f) 
							transform.position = new Vector3(Mt05.Train[0].transform.position.x + 2f,transform.position.y,transform.position.z);
						if (life <= 0f) {
							// On landing the lead car is hit if within 0.75 part_length in x and
							// 0.6 part_length in z.
							if (Mathf.Abs(Mt05.Train[0].transform.position.x - transform.position.x) < Mt05.part_length*0.75f &
							Mathf.Abs(Mt05.Train[0].transform.position.z - transform.position.z) < Mt05.part_length*0.6f) {
								Mt05.cur_life --;
								// A megabomb takes a second life only if one remains: 3 becomes 1,
								// but 1 becomes 0.
								if (megabomb && Mt05.cur_life > 0) Mt05.cur_life--;
								Mt05.Train[0].GetComponent<mt05_base>().speed *= 0.5f;
								GameState.POOL.add_bang(Mt05.Train[0].transform.position + new Vector3(2f,1.5f,1.5f),true,megabomb);
								check_megabomb();
								check_obstacles();
								Mt05.eyeshock = 1f;
								// Last life: slow motion, hide the cabin's child 1 mesh, turn the
								// eyes off, add a second explosion and bones.
								if (Mt05.cur_life < 1) {
									GameState.MenuUi.slomo_timer = 1f;
									((MeshRenderer)Mt05.Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent(typeof(MeshRenderer))).enabled = false;
									Mt05.eyes_off(true);
									GameState.POOL.add_bang(Mt05.Train[0].transform.position + new Vector3(2f,1.5f,-1.5f),true,megabomb);
									GameState.POOL.add_skeleton_bones(Mt05.Train[0].transform.position  + new Vector3(2f,1.5f,0f), 10);
									quavevan.add_cur_score("bang_train_cabin");
								}
								else {
									quavevan.add_cur_score("hit_train_cabin");
									Mt05.try_hit_timer = 0.8f;
								}
							}
						}
					}
				}
				// Life expiry bangs in any mode; bang() sets banged, which blocks the checks below
				// that test banged == 0.
				if (life < 0f) bang();
				
				GameObject[] targets = GameObject.FindGameObjectsWithTag("ene_target");
				foreach (GameObject ene in targets) {
					Vector3 fl = ene.transform.position - transform.position;
					// The first target within 0.75*hit_range bangs the bomb; later targets are
					// skipped because banged is then non-zero.
					if (fl.magnitude < hit_range*0.75f && banged == 0f) bang();
				}

				//check for units
				if (GameState.Player.Hero) {
					// The hero's bike is hit only when it is not excluded, not god and not
					// crashed.
					if (!quavevan.GO_in_list(excludes,quavevan.bbike(GameState.Player.Hero)) && !GameState.Player.Hero_bike.god && !GameState.Player.Hero_bike.crashed()) {
						Vector3 fl = quavevan.bbike(GameState.Player.Hero).transform.position - transform.position;
						if (fl.magnitude < hit_range*0.75f && !GameState.Player.Hero_bike.crashed()) {
							GameObject enemy = GameState.Player.HeroBikeT.gameObject;
							GameState.Player.Hero_biker.burning = 1f;
							// With lives left or cooldown running, a life is lost only once the
							// cooldown has expired; a running cooldown is clamped into 0.3 to 1,
							// otherwise set to 1.
							if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0f) {
								if (GameState.Player.Hero_bike.god_culldown <= 0f) GameState.Player.destroy_life();
								if (GameState.Player.Hero_bike.god_culldown > 0f) GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown,0.3f,1f);
									else GameState.Player.Hero_bike.god_culldown = 1f;
							}
							else {
								// No lives left: crash with an impulse whose x and y offsets are
								// scaled by 0.1 and 0.25, so the push is mostly sideways,
								// normalised to length 2 plus 0.9 of the bike's velocity.
								GameState.Player.Hero_bike.crash(new Vector3((enemy.transform.position.x-transform.position.x)*0.1f,(enemy.transform.position.y-transform.position.y)*0.25f,enemy.transform.position.z-transform.position.z).normalized*2f + enemy.GetComponent<bike>().bike_velocity*0.9f);
							}
							
							check_obstacles();
							
							// Spawns its explosion directly instead of through bang(), so
							// check_duel_opponent is not run and the excludes list is not passed
							// on.
							GameState.POOL.add_bang(transform.position,true,megabomb);
							check_megabomb();
							banged = 0.01f;
						}
					}
				}
				
				//check for mission 
				if (GameState.Levels.current_mission) {
					//check duel opponent
					mt08_duel Mt08 = GameState.Levels.current_mission.GetComponent<mt08_duel>();
					if (Mt08) {
						if (Mt08.opponent) {
							if (!quavevan.GO_in_list(excludes,quavevan.bbike(Mt08.opponent))) {
								// The opponent is hit only if the bomb is ahead of them in x by
								// less than hit_range, and within 1.66*hit_range in z, and only by
								// a bomb that has not already banged on them this frame.
								if (banged == 0f  &&  Mathf.Abs(Mt08.opponent.transform.position.z - transform.position.z) < hit_range*1.66f  &  Mt08.opponent.transform.position.x < transform.position.x  && Mt08.opponent.transform.position.x+hit_range > transform.position.x) {
									Mt08.cur_life--;
									GameState.Audio.play_rnd(GameState.Audio.SPECIAL.kill_skelet);
									if (megabomb && Mt08.cur_life > 0) Mt08.cur_life--;
									GameState.POOL.add_minus_heart(Mt08.opponent.transform.position);
									Mt08.opponent.GetComponent<biker>().burning = 1f;
									Mt08.combat_hit_culldown = 1f;
									// The opponent's bike gets speed_UP; on its last life it loses
									// god, crashes with the same impulse formula as the hero and
									// has its AI switched off.
									GameObject God = quavevan.bbike(Mt08.opponent);
									God.GetComponent<bike>().speed_UP = 1f;
									if (Mt08.cur_life < 1) {
										GameState.MenuUi.slomo_timer = 1f;
										GameState.PhotoCam.prepare_shot("duel_hit_op");
										God.GetComponent<bike>().god = false;
										God.GetComponent<bike>().crash(new Vector3((God.transform.position.x-transform.position.x)*0.1f,(God.transform.position.y-transform.position.y)*0.25f,God.transform.position.z-transform.position.z).normalized*2f + God.GetComponent<bike>().bike_velocity*0.9f);
										GameState.Player.switch_biker_AI(God, false);
										quavevan.add_cur_score("kill_combat");
									}
									else {
										quavevan.add_cur_score("hit_combat");
									}
			
									check_obstacles();
									
									GameState.POOL.add_bang(transform.position,true,megabomb);
									check_megabomb();
									banged = 0.01f;
								}
							}
						}
					}
					
					//check mt05 train 
					mt05_train Mt05 = GameState.Levels.current_mission.GetComponent<mt05_train>();
					if (Mt05) {
						bool be_ric = false;
						int start_part = -1;
						// While child 11 of the lead car's content is active, directed bombs near
						// the lead car ricochet instead of hitting, and the part loop below skips
						// index 0.
						if (Mt05.Train[0].GetComponent<mt05_base>().content.transform.GetChild(11).gameObject.active) {
							start_part = 0;
							if ((Mathf.Abs(Mt05.Train[0].transform.position.x + 0.89f - transform.position.x) < Mt05.part_length*0.7f) && 
								(Mathf.Abs(Mt05.Train[0].transform.position.z - transform.position.z) < Mt05.part_length*0.5f) &&
								(BOMBtype == _Btype.directed)) {
								GameState.Audio.play_rnd(GameState.Audio.FX.ricochet);
								be_ric = true;
								// If the lead car is more than 1 behind the hero in x, the bomb is
								// re-aimed into a one-second to_point arc landing 5 ahead and 2
								// above the lead car, whose landing test then damages the cabin.
								if (Mt05.Train[0].transform.position.x+1f  < GameState.Player.Hero.transform.position.x) {
									BOMBtype = _Btype.to_point;
									life = 1f;
									droped_from = transform.position;
									direct = Mt05.Train[0].transform.position + new Vector3(5f,2f,0f);
									GameState.POOL.add_hit_obstacle(transform.position);
									Mt05.Train[0].GetComponent<mt05_base>().speed *= 0.5f;
								}
								else {	
									// Otherwise z motion is mirrored and life cut to 0.3; the z
									// offset times 1000 clamped to ±1.8 pushes the bomb 1.8 to
									// either side, e.g. an offset of 0.01 gives 10, clamped to
									// 1.8.
									life = 0.3f;
									direct = new Vector3(direct.x,direct.y,-direct.z);
									transform.position = new Vector3(transform.position.x,transform.position.y,Mt05.Train[0].transform.position.z + Mathf.Clamp((transform.position.z-Mt05.Train[0].transform.position.z)*1000f,-1.8f,1.8f));
									GameState.POOL.add_hit_obstacle(transform.position);
								}
							}
						}
						if (!be_ric) {
							// Walks the cars from last down to start_part+1, hitting any within
							// half a part_length in x and z that is not excluded; the content name
							// with "(Clone)" removed picks the effect.
							for (int i=Mt05.Train.Count-1; i>start_part; i-- ) {
								if (Mathf.Abs(Mt05.Train[i].transform.position.x - transform.position.x) < Mt05.part_length*0.5f &
									Mathf.Abs(Mt05.Train[i].transform.position.z - transform.position.z) < Mt05.part_length*0.5f && !quavevan.GO_in_list(excludes,Mt05.Train[i])) {
									bang();
									GameObject Gibs = Mt05.Train[i].GetComponent<mt05_base>().content;
									// An active child 1 marks the part as intact; prison,
									// container and tower turn it off when hit, so they react
									// once.
									if (Gibs.name.Replace("(Clone)",string.Empty) == "part_cabin") {
										if ((Gibs.transform.GetChild(1)).gameObject.active) {
											Mt05.cur_life --;
											if (megabomb && Mt05.cur_life > 0) Mt05.cur_life--;
											Mt05.Train[0].GetComponent<mt05_base>().speed *= 0.5f;
											GameState.POOL.add_bang(Mt05.Train[0].transform.position + new Vector3(2f,1.5f,1.5f),true,megabomb);
											check_megabomb();
											Mt05.eyeshock = 1f;
											if (Mt05.cur_life < 1) {
												GameState.MenuUi.slomo_timer = 1f;
												((MeshRenderer)Mt05.Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent(typeof(MeshRenderer))).enabled = false;
												Mt05.eyes_off(true);
												GameState.POOL.add_bang(Mt05.Train[0].transform.position + new Vector3(2f,1.5f,-1.5f),true,megabomb);
												GameState.POOL.add_skeleton_bones(Mt05.Train[0].transform.position  + new Vector3(2f,1.5f,0f), 10);
												quavevan.add_cur_score("bang_train_cabin");
											}
											else {
												Mt05.try_hit_timer = 0.8f;
												quavevan.add_cur_score("hit_train_cabin");
											}
										}
									}
									if (Gibs.name.Replace("(Clone)",string.Empty) == "part_gaz") {
										if ((Gibs.transform.GetChild(1)).gameObject.active) {
											// A gas car only gets a 0.5 timer in to_bang.
											Gibs.GetComponent<mt05_gaz>().to_bang = 0.5f;
										}
									}
									if (Gibs.name.Replace("(Clone)",string.Empty) == "part_prison") {
										if ((Gibs.transform.GetChild(1)).gameObject.active) {
											// With more than 3 children the prison opens: a
											// plane-girl event plays and the hostage (child 2)
											// jumps from its current position.
											if (Gibs.transform.childCount > 3) {
												List<string> EVS = new List<string>();
												EVS.Add("kiwi_mt05_kill_girl");
												GameState.MenuUi.call_plane_girl(EVS,NUI_menu._plane_girl_mode.online_short,NUI_kiwi._Atype.shock);
												Gibs.transform.GetChild(1).gameObject.active = false;
												mt05_hostage Hostage = Gibs.transform.GetChild(2).GetComponent<mt05_hostage>();
												Hostage.jump = 2.01f;
												Hostage.jump_from = Gibs.transform.GetChild(2).position;
												GameState.POOL.add_bang(Gibs.transform.position + new Vector3(0f,1.5f,0f),true,megabomb);
												check_megabomb();
											}
										}
									}
									if (Gibs.name.Replace("(Clone)",string.Empty) == "part_container") {
										if ((Gibs.transform.GetChild(1)).gameObject.active) {
											quavevan.add_cur_score("bang_train_container");
											Gibs.transform.GetChild(1).gameObject.active = false;
											check_megabomb();
											// Four explosions at the container's corners, 1 unit
											// out in x and z.
											GameState.POOL.add_bang(Gibs.transform.position + new Vector3(-1f,1.5f,-1f),true,megabomb);
											GameState.POOL.add_bang(Gibs.transform.position + new Vector3(1f,1.5f,-1f),true,megabomb);
											GameState.POOL.add_bang(Gibs.transform.position + new Vector3(-1f,1.5f,1f),true,megabomb);
											GameState.POOL.add_bang(Gibs.transform.position + new Vector3(1f,1.5f,1f),true,megabomb);
										}
									}
									if (Gibs.name.Replace("(Clone)",string.Empty) == "part_tower") {
										if ((Gibs.transform.GetChild(1)).gameObject.active) {
											(Gibs.transform.GetChild(1)).gameObject.active = false;
											// A tower hit also adds a skull to the player's stats.
											GameState.Player.cur_stat.skulls ++;
											check_megabomb();
											GameState.POOL.add_bang(Mt05.Train[i].transform.position + new Vector3(0f,2.5f,0f),true,megabomb);
											GameState.POOL.add_skeleton_bones(Mt05.Train[i].transform.position  + new Vector3(0f,2.5f,0f), 10);
											quavevan.add_cur_score("bang_train_tower");
										}
									}
								}
							}
						}
					}
					//meet general
					mt09_general_skeleton Mt09 = GameState.Levels.current_mission.GetComponent<mt09_general_skeleton>();
					if (Mt09) {
						// Tests both general steps while lives remain: a sphere of 0.66*hit_range
						// around the root, or else a box around GO.
						for (int i=0; i<2; i++) {
							if (Mt09.gen_cur_lifes > 0) {
								Vector3 gap = GameState.POOL.general.step[i].root.transform.position - transform.position;
								if (gap.magnitude < hit_range*0.66f) {
									Mt09.gen_cur_lifes--;
									if (megabomb && Mt09.gen_cur_lifes > 0) Mt09.gen_cur_lifes--;
									if (Mt09.gen_cur_lifes > 0) GameState.Audio.play(GameState.Audio.KING.laught);
									else GameState.Audio.play(GameState.Audio.KING.angry);
									if (Mt09.gen_cur_lifes < 1) GameState.MenuUi.slomo_timer = 1f;
									GameState.POOL.general.pain = 1f;
									quavevan.add_cur_score("hit_general");
									bang();
								}
								else {
									// With hit_range 1.5 the box reaches 0.75 in y around GO
									// y+0.5, 0.69 in z, and 1.8 in x around GO x+0.36.
									if (Mathf.Abs(GameState.POOL.general.step[i].GO.transform.position.y + 0.5f - transform.position.y) < hit_range*0.5f & 
									    Mathf.Abs(GameState.POOL.general.step[i].GO.transform.position.z - transform.position.z) < hit_range*0.46f & 
										Mathf.Abs(GameState.POOL.general.step[i].GO.transform.position.x + 0.36f - transform.position.x) < hit_range*1.2f) {
										Mt09.gen_cur_lifes--;
										if (megabomb && Mt09.gen_cur_lifes > 0) Mt09.gen_cur_lifes--;
										if (Mt09.gen_cur_lifes > 0) GameState.Audio.play(GameState.Audio.KING.laught);
										else GameState.Audio.play(GameState.Audio.KING.angry);
										if (Mt09.gen_cur_lifes < 1) GameState.MenuUi.slomo_timer = 1f;
										GameState.POOL.general.pain = 1f;
										quavevan.add_cur_score("hit_general");
										bang();
									}
								}
							}
						}
					}
					
					//check lava take out 
					mt07_lava Mt07 = GameState.Levels.current_mission.GetComponent<mt07_lava>();
					if (Mt07) {
						// Once the bomb is more than 2 units behind the lava object in x, the lava
						// is held back.
						if (transform.position.x < GameState.POOL.lava_mission_lavaGO.transform.position.x - 2f) {
							Mt07.hold_affect = 1f;
							foreach(Transform go in GameState.POOL.lava_mission_lavaGO.transform) {
								((mt07_lavaGO)((Component)go).GetComponent(typeof(mt07_lavaGO))).hold_affect = -Mathf.Clamp(10f-Mathf.Abs(transform.position.z - go.position.z),0f,10f)*0.2f*(hit_range*0.66f);
							}
							quavevan.add_cur_score("bang_lava");
							bang();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A plain radial test within hit_range with the same effects as the duel check in Update;
	/// bang() runs it, so any explosion near the opponent damages it.
	/// </summary>
	void check_duel_opponent() {
		if (GameState.Levels.current_mission) {
			mt08_duel Mt08 = GameState.Levels.current_mission.GetComponent<mt08_duel>();
			if (Mt08) {
				if (Mt08.opponent) {
					if (!quavevan.GO_in_list(excludes,quavevan.bbike(Mt08.opponent))) {
						Vector3 fl = Mt08.opponent.transform.position - transform.position;
						if (fl.magnitude < hit_range) {
							Mt08.cur_life--;
							GameState.Audio.play_rnd(GameState.Audio.SPECIAL.kill_skelet);
							if (megabomb && Mt08.cur_life > 0) Mt08.cur_life--;
							GameState.POOL.add_minus_heart(Mt08.opponent.transform.position);
							Mt08.opponent.GetComponent<biker>().burning = 1f;
							Mt08.combat_hit_culldown = 1f;
							GameObject God = quavevan.bbike(Mt08.opponent);
							God.GetComponent<bike>().speed_UP = 1f;
							if (Mt08.cur_life < 1) {
								GameState.MenuUi.slomo_timer = 1f;
								GameState.PhotoCam.prepare_shot("duel_hit_op");
								God.GetComponent<bike>().god = false;
								God.GetComponent<bike>().crash(new Vector3((God.transform.position.x-transform.position.x)*0.1f,(God.transform.position.y-transform.position.y)*0.25f,God.transform.position.z-transform.position.z).normalized*2f + God.GetComponent<bike>().bike_velocity*0.9f);
								GameState.Player.switch_biker_AI(God, false);
								quavevan.add_cur_score("kill_combat");
							}
							else {
								quavevan.add_cur_score("hit_combat");
							}
							
							
							GameState.POOL.add_bang(transform.position,true,megabomb);
							check_megabomb();
							banged = 0.01f;
						}
					}
				}
			}
		}
	}
	
	void check_obstacles() {
		if (!check_obst) {
			check_obst = true;
			// Radius 2.33*hit_range, about 3.5 for a normal bomb and 7 for a megabomb, is used
			// both to crash walls and to enable walls_crash on pooled walls.
			GameState.POOL.crash_walls_point(transform.position,hit_range*2.33f);
			foreach(Transform t in GameState.POOL.walls) {
				if ((transform.position - t.position).magnitude < hit_range*2.33f) {
					((walls_crash)((Component)t).GetComponent(typeof(walls_crash))).enabled = true;
				}
			}
		}
	}
	
	void check_megabomb() {
		if (megabomb) {
			// Only megabombs show the extra blast and start a camera shake.
			megabang.active = true;
			GameState.cam_root_s.shake.phase = 1f;
		}
	}
	
	/// <summary>
	/// Runs megabomb effects, the duel radial check and the wall crash, then spawns the explosion,
	/// shares the excludes list with it, and sets banged to start the fade.
	/// </summary>
	public void bang() {
		check_megabomb();
		check_duel_opponent();
		check_obstacles();
		GameObject bang = GameState.POOL.add_bang(transform.position,false,megabomb);
		bang.GetComponent<bang>().excludes = excludes;
		banged = 0.01f;
	}
}
