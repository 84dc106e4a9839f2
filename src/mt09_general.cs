/*
 * Drives a two-footed boss that strides after the player's hero along x, stamps each landing foot,
 * can swing a sword when the hero gets close, and plays a crown-drop or escape sequence once the
 * skeleton's life count reaches zero. restart_general resets all state, picks the river or dry
 * look and seeds both foot positions before an encounter. Each Update advances phase from 0 to 1
 * for the foot indexed by L_R. When a step completes, Update retargets that foot ahead of the hero
 * and pulls the body toward the midpoint of the two feet. The shared _GS skeleton supplies lives,
 * crown and sword flags and the step count between attacks, and LateUpdate then pins the flat
 * ground shadows under the body and feet.
 */
using UnityEngine;

public class mt09_general : MonoBehaviour {

	/// <summary>
	/// Progress of the defeat animation: it climbs at 0.2 per second up to 1 while the crown falls,
	/// is set to 1.01 when the player takes the crown, then runs at 1 per second to 2.1, where the
	/// next action starts.
	/// </summary>
	public float crown_fall_phase = -1.0f;
	public AnimationCurve crown_fall_curve_y;
	public AnimationCurve crown_fall_curve_scale;
	public float pelvis_height = 2.0f;
	public float step_length = 15f;
	public float walk_speed = 0.5f;
	public GameObject pelvis;
	public GameObject leg_L;
	public GameObject leg_R;
	float y_crown = 3f;
	/// <summary>
	/// Target visibility of the danger marker for this frame; Update zeroes it and sets it to 1
	/// only while a foot is in flight toward a spot not far behind the hero.
	/// </summary>
	float danger_alpha = 1f;
	public GameObject sword;
	/// <summary>
	/// Vertical shift for the body, feet and sword: one unit down in river zones, zero elsewhere;
	/// set in restart_general.
	/// </summary>
	Vector3 water_offset = new Vector3();
	public GameObject general_sword_hit;
	public GameObject general_sword_hit_water;
	[System.Serializable]
	public class _big_crown{
		public GameObject GO;
		public GameObject reflect;
		public MeshRenderer shadow;
		public GameObject prts;
		public GameObject spec;
	}
	public _big_crown  big_crown;
	public GameObject danger;
	/// <summary>
	/// Displayed marker alpha in 0..1, eased toward danger_alpha at six units per second.
	/// </summary>
	float danger_alpha_go = 0f;
	/// <summary>
	/// Footfalls left before the next attack; refilled from _GS.steps2attak after each attack
	/// cycle.
	/// </summary>
	public int steps2attak = 2;
	[System.Serializable]
	public class _shadow{
		public GameObject GO;
		public GameObject step_l;
		public GameObject step_r;
		public GameObject pelvis;
		public GameObject spine;
		public GameObject hends;
		public GameObject head;
		public GameObject mesh;
		public GameObject crown;
	}
	public _shadow shadow;
	/// <summary>
	/// Sword swing progress in 0..1: rises at 1 per second while the hero is in reach, with the
	/// strike landing at exactly 1.
	/// </summary>
	float attak = 0f;
	/// <summary>
	/// Flinch intensity in 0..1, decaying by 0.25 per second; while above 0 the shadow skeleton
	/// wobbles.
	/// </summary>
	internal float pain = 0f;
	[System.Serializable]
	public class _step{
		public GameObject GO;
		public GameObject Piatka;
		public GameObject[] underwater;
		public GameObject  root; 
		internal Vector3 pos;
		internal Vector3 old_pos;
		public GameObject foot_hit;
		public GameObject foot_hit_water;
	}
	/// <summary>
	/// The code indexes only step[0] and step[1]; pos is a foot's target landing point and old_pos
	/// the point it lifts from.
	/// </summary>
	public _step[] step;
	internal  mt09_general_skeleton _GS;
	/// <summary>
	/// Index of the foot currently in flight, toggled between 0 and 1 on each new step.
	/// </summary>
	int L_R=0;
	/// <summary>
	/// Progress of the current step in 0..1, advanced at walk_speed per second while active.
	/// </summary>
	float phase=0f;
	/// <summary>
	/// Sideways lean toward the hero's lane while the sword is out, spread in thirds over pelvis,
	/// spine and hands.
	/// </summary>
	float Zoffset =0;
	/// <summary>
	/// Set once the hero is 15 units ahead; cleared by a parachute or help_fin_miss. Phase only
	/// advances while this is true.
	/// </summary>
	internal bool active = false;
	/// <summary>
	/// Resets every run-time field to its starting value and reassembles the shadow rig, so the
	/// same object can serve a new encounter. It reads _GS, so the skeleton reference must be
	/// assigned before calling.
	/// </summary>
	public void restart_general(){
		crown_fall_phase = -0.25f;
		pelvis_height=2f;
		step_length=15f;
		walk_speed=0.5f;
		y_crown = 3f;
		danger_alpha = 1f;
		danger_alpha_go = 0f;
		attak = 0f;
		pain = 0f;
		L_R=0;
		phase=0f;
		Zoffset =0;
		active = false;
		big_crown.GO.active = false;
		big_crown.GO.transform.localScale = new Vector3(1f,1f,1f);
		big_crown.prts.active = false;
		general_sword_hit_water.active = false;
		general_sword_hit.active = false;
		sword.transform.position = new Vector3(0f,1000f,0f);

		shadow.pelvis.transform.localPosition = new Vector3(-10.19f,0f,0f);
		shadow.pelvis.transform.localEulerAngles = new Vector3(270f,0f,0f);
		shadow.hends.transform.localPosition = new Vector3(-6.41f,0f,0f);
		shadow.hends.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		shadow.hends.transform.localScale = new Vector3(1f,1f,1f);
		shadow.head.transform.localPosition = new Vector3(-3.07f, 0.151f, 0f);
		shadow.head.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

		// The crown may have been detached by an earlier defeat; parenting it back to the head
		// also re-arms the check in Update that detects the first defeated frame.
		shadow.crown.transform.parent = shadow.head.transform;
		shadow.crown.transform.localPosition = new Vector3(-0.655f, 0f, 0f);
		if(_GS.using_crown == true){
			shadow.crown.transform.localScale = new Vector3(1f,1f,1f);
		}else{
			shadow.crown.transform.localScale = new Vector3(0f,0f,0f);
		}
		// In river zones the feet's underwater parts are tinted and emit particles; elsewhere they
		// are untinted and silent. Each loop touches exactly the two feet.
		if(GameState.Levels.cur_zone_type == levels.zones_types.river){
			water_offset = new Vector3(0f,-1f,0f);
			for(int i=0;i<2;i++){
				step[i].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.152f,0.584f,0.698f));
				step[i].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.152f,0.584f,0.698f));
				step[i].underwater[2].GetComponent<ParticleSystem>().emissionRate = 1f;
			}
		}else{
			water_offset = new Vector3(0f,0f,0f);
			for(int i=0;i<2;i++){
				step[i].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1f,1f,1f));
				step[i].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1f,1f,1f));
				step[i].underwater[2].GetComponent<ParticleSystem>().emissionRate = 0f;
			}
		}
		shadow.mesh.transform.GetComponent<SkinnedMeshRenderer>().material.color = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].shadow_color;
		// Shift the body once by the water offset; the feet below get it added to their own
		// positions.
		transform.position+=water_offset;
		foreach(_step S in step){
			S.foot_hit.active = false;
			S.foot_hit_water.active = false;
		}
		// Feet start 3.5 units either side of the body in x and 3 either side in z, each with a
		// lift-off point half a stride behind, so the first interpolation has a path.
		step[0].pos = new Vector3(transform.position.x+3.5f,0f,-3f)+water_offset;
		step[0].old_pos=step[0].pos-new Vector3(step_length*0.5f,0f,0f);
		step[1].pos = new Vector3(transform.position.x-3.5f,0f,3f)+water_offset;
		step[1].old_pos=step[1].pos-new Vector3(step_length*0.5f,0f,0f);
	}
	void Update () {
		// With temp_hotkeys on, Backspace zeroes the skeleton's lives and triggers the defeat
		// branch below.
		if((GameState.Player.temp_hotkeys)&Input.GetKeyDown(KeyCode.Backspace)){_GS.gen_cur_lifes=0;}
		if(_GS){
			// Reset every frame; only the flying-foot check further down raises it again.
			danger_alpha = 0;
			pain = Mathf.Clamp01(pain-Time.deltaTime*0.25f);
			// Defeat branch. The first frame is recognised by the crown still being a child of the
			// head; later frames run the crown or no-crown sequence.
			if(_GS.gen_cur_lifes<=0){
				GameState.Levels.airbox_ground_culldown = 2;
				GameState.Levels.cur_lvl_speed = 5.5f;
				GameState.POOL.crash_walls_point(GameState.Player.Hero_bike.transform.position,4f);
				if(shadow.crown.transform.parent==shadow.head.transform){
					GameState.Levels.flight_bonus_mission = true;
					// Reparenting to the body and shrinking the small crown marks the first frame
					// as done, and the large crown appears 25 units ahead and 50 up.
					shadow.crown.transform.parent = transform;
					shadow.crown.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
					big_crown.GO.transform.position = new Vector3(transform.position.x+25f,50f,0f);
					big_crown.GO.active = true;
					quavevan.add_cur_score("kill_general");
					GameState.Player.Hero_bike.god_culldown = 1f;
					GameState.Player.Hero_bike.culldown_color = Color.white;
				}else{
					if(_GS.using_crown == true){
						// The clamp holds the phase at 1, so this block keeps running until the
						// take step sets 1.01. From the -0.25 set in restart_general it takes 6.25
						// seconds to reach 1.
						if(crown_fall_phase<=1f){
							pain = 1f;
							if(GameState.Player.controlable){GameState.MenuUi.elements_close_all();}
							GameState.Player.controlable = false;
							crown_fall_phase = Mathf.Clamp(crown_fall_phase+Time.deltaTime*0.2f,-1f,1f);
							// The crown tracks one unit ahead of the hero in x with its height
							// from crown_fall_curve_y; the reflection mirrors it below y 0, and
							// shadow and particles sit on the ground under it.
							big_crown.GO.transform.position = new Vector3(GameState.Player.HeroBikeT.position.x+1f,crown_fall_curve_y.Evaluate(crown_fall_phase),0f);
							big_crown.reflect.transform.position = new Vector3(big_crown.GO.transform.position.x,-big_crown.GO.transform.position.y,big_crown.GO.transform.position.z);
							big_crown.shadow.transform.position = new Vector3(big_crown.GO.transform.position.x,0f,big_crown.GO.transform.position.z)+new Vector3(0f,0.1f,0f);
							big_crown.prts.transform.position = new Vector3(big_crown.GO.transform.position.x,0f,big_crown.GO.transform.position.z)+new Vector3(0f,1f,0f);
							// Spin speed grows with the phase: at phase 0.5 the crown turns 5
							// degrees per second.
							big_crown.GO.transform.eulerAngles = new Vector3(270f,Mathf.Repeat(big_crown.GO.transform.eulerAngles.y+Time.deltaTime*crown_fall_phase*10f,360f),0f);
							big_crown.spec.transform.position = big_crown.GO.transform.position+GameState.cam_root_s.wiev_vec*10f;
							// The particles' active flag doubles as a once-only guard, so sound,
							// camera shake, counter text and photo shot fire on the first frame
							// past 0.3.
							if(crown_fall_phase>0.3f){
								if(!big_crown.prts.active){
									GameState.Audio.play(GameState.Audio.KING.falling_crown_sword);
									GameState.cam_root_s.shake.phase = 1f;
									GameState.MenuUi.crown_counters[1].text = "= "+quavevan.decod(GameState.Player.crown_count).ToString();
									GameState.PhotoCam.prepare_shot("crown");
								}
								big_crown.prts.active=true;
							}
							// Shadow alpha is clamp01(phase*5-0.3)*0.25: at phase 0.1 it is 0.05,
							// and from about 0.26 upward it stays at 0.25.
							big_crown.shadow.material.SetColor("_TintColor", new Color(0f,0f,0f,Mathf.Clamp01(crown_fall_phase*5-0.3f)*0.25f));
							// Unless auto drift is on, the bike is steered at 45 degrees with the
							// sign taken from which side of z 0 it is on; once within 0.5 of the
							// centre line after phase 0 its movement is switched off.
							if(GameState.Player.Hero_bike.auto_drift == false){
								GameState.Player.Hero_bike.drift_hold = 0f;
								if(GameState.Player.Hero_bike.transform.position.z>0f){
									GameState.Player.Hero_bike.movement_angle = 45f;
								}else{
									GameState.Player.Hero_bike.movement_angle = -45f;
								}
							}
							if(Mathf.Abs(GameState.Player.Hero_bike.transform.position.z)<0.5f&crown_fall_phase>0f){
								GameState.Player.Hero_bike.movement_enable = false;
							}
							if(crown_fall_phase>0.4f){
								GameState.MenuUi.elements.take_crown[1].gameObject.active = true;
								GameState.MenuUi.elements.take_crown[1].status=true;
							}
							// The first frame past 0.5, found by take_crown[0] still being
							// inactive, awards one crown and saves it; later frames only keep the
							// elements shown.
							if(crown_fall_phase>0.5f){
								if(!GameState.MenuUi.elements.take_crown[0].gameObject.active){
									GameState.Audio.play(GameState.Audio.GUI.crown_plus);
									GameState.Player.crown_count+=1;
									GameState.SaveLoad.save_crowns_upgrades();
									GameState.MenuUi.elements.take_crown[2].gameObject.active = true;
									GameState.MenuUi.elements.take_crown[2].status=true;
									GameState.MenuUi.crown_counters[1].text = "= "+quavevan.decod(GameState.Player.crown_count).ToString();
									GameState.MenuUi.elements.take_crown[1].GetComponent<NUI_elements>().press_this();
								}
								GameState.MenuUi.elements.take_crown[0].gameObject.active = true;
								GameState.MenuUi.elements.take_crown[0].status=true;
								// Taking the crown needs a press, phase past 0.6 and a shown
								// photo; setting 1.01 leaves the falling block and starts the
								// rising one below.
								if(GameState.Player.press&crown_fall_phase>0.6f&GameState.PhotoCam.P.show){
									GameState.PhotoCam.P.hide_photo();
									if(crown_fall_phase<1.01f){GameState.Audio.play(GameState.Audio.GUI.take_crown);}
									crown_fall_phase = 1.01f;
									GameState.MenuUi.elements.take_crown[0].press_this();
									GameState.MenuUi.elements.take_crown[0].status=false;
									GameState.MenuUi.elements.take_crown[1].status=false;
								}
							}
						}
					}else{
						// Without a crown the boss just flinches and the hero gets a cooldown;
						// once the hero is 25 units past the body, the run is scored, the mission
						// advances and this object switches itself off.
						pain = 1f;
						GameState.Player.Hero_bike.god_culldown = 1f;
						GameState.Player.Hero_bike.culldown_color = Color.white;
						if(GameState.Player.Hero.transform.position.x-25f>transform.position.x){
							GameState.Levels.meteor_wait_timer = 25f;
							GameState.Player.flight_checkpoint_timer = 0.25f;
							GameState.Player.check_checkpoint_type = player._CPtype.flight;
							GameState.MenuUi.close_elements(GameState.MenuUi.elements.ene_lifes);
							GameState.Player.cur_stat.skulls+=1;
							GameState.Player.rate.later = false;
							GameState.SaveLoad.save_rate();
							GameState.Levels.next_mission(false);
							gameObject.active = false;
						}
					}

		//////////--------- падение короны
					if(crown_fall_phase>1f&_GS.using_crown){
						// The clamp ends exactly on 2.1, so the equality test below matches after
						// about 1.1 seconds, hands over to new_crown_action and deactivates the
						// boss.
						crown_fall_phase = Mathf.Clamp(crown_fall_phase+Time.deltaTime,1f,2.1f);
						big_crown.GO.transform.position +=new Vector3(0f,1f,0f)*Time.deltaTime;
						// The z scale samples the scale curve 0.05 behind the x and y scale.
						big_crown.GO.transform.localScale =new Vector3(crown_fall_curve_scale.Evaluate(crown_fall_phase-1f),crown_fall_curve_scale.Evaluate(crown_fall_phase-1f),crown_fall_curve_scale.Evaluate(crown_fall_phase-1.05f));
						// Spin rate (phase*45-44)*10 degrees per second grows from 10 at phase 1
						// to about 505 at 2.1.
						big_crown.GO.transform.eulerAngles = new Vector3(270f,Mathf.Repeat(big_crown.GO.transform.eulerAngles.y+Time.deltaTime*(crown_fall_phase*45f-44f)*10f,360f),0f);
						big_crown.reflect.transform.position = new Vector3(big_crown.GO.transform.position.x,-big_crown.GO.transform.position.y,big_crown.GO.transform.position.z);
						big_crown.shadow.transform.position = new Vector3(big_crown.GO.transform.position.x,0f,big_crown.GO.transform.position.z)+new Vector3(0f,0.1f,0f);
						big_crown.prts.transform.position = new Vector3(big_crown.GO.transform.position.x,0f,big_crown.GO.transform.position.z)+new Vector3(0f,1f,0f);
						big_crown.spec.transform.position = big_crown.GO.transform.position+GameState.cam_root_s.wiev_vec*10f;
						if(crown_fall_phase==2.1f){
							GameState.Levels.new_crown_action();
							gameObject.active = false;
						}
					}
				}
				// While pain lasts, pelvis, hands and head drift by random amounts each frame,
				// giving a stagger; restart_general restores their poses.
				if(pain>0f){
					shadow.pelvis.transform.localPosition+=new Vector3(Random.Range(1f,2f),0f,-Random.Range(1f,2f))*Time.deltaTime;
					shadow.pelvis.transform.localEulerAngles+=new Vector3(0f,Random.Range(10f,20f),0f)*Time.deltaTime;
					shadow.hends.transform.localPosition+=new Vector3(0f,-0.25f,0.25f)*Time.deltaTime;
					shadow.hends.transform.localEulerAngles-=new Vector3(0f,0f,8f)*Time.deltaTime;
					shadow.head.transform.localPosition = Vector3.Lerp(shadow.head.transform.localPosition ,new Vector3(-3.2f+Random.Range(-1f,1f)*0.15f,0.15f+Random.Range(-1f,1f)*0.05f,0f),Time.deltaTime*10f);
					shadow.head.transform.localEulerAngles = Vector3.Lerp(shadow.head.transform.localEulerAngles,new Vector3(0f,0f,Random.Range(0f,40f)),Time.deltaTime*5f);
				}
			}
			// Normal walking behaviour while the skeleton still has lives.
			if(_GS.gen_cur_lifes>0){
				// Head sways with pain*4000 degrees as the angle, so the shake settles as pain
				// decays.
				shadow.head.transform.localPosition = new Vector3(-3.2f+Mathf.Sin(pain*500f*8*Mathf.Deg2Rad)*0.15f, 0.15f, 0f);
				if(GameState.Player.Hero){
					//определяется можно ли включать генерала
					if(GameState.Player.Hero_bike.parachute){
						active = false;
					}else{
						// Activation needs the hero 15 units ahead and the current mission to
						// carry a mt09_general_skeleton; a parachute switches it back off.
						if(GameState.Player.Hero.transform.position.x-15>transform.position.x&GameState.Levels.current_mission&&GameState.Levels.current_mission.GetComponent<mt09_general_skeleton>()){
							active = true;
						}
					}
					//движение короля
					float phase_old = phase;
					if(active){
						phase = Mathf.Clamp01(phase+Time.deltaTime*walk_speed);
						// First time the hero comes within 20 units: one second of slow motion,
						// and the help flag is set so this check stays quiet while it remains set.
						if(GameState.Player.help.king==false){
							if(GameState.Player.Hero.transform.position.x-20f<transform.position.x){
								GameState.MenuUi.slomo_timer = 1f;
								GameState.Player.help.king=true;
							}
						}
					}
					// Footfall moment, when phase crosses 0.7. Volume is clamp01(1-|dx|*0.015)*0.6
					// for the camera's x distance dx: 0.6 at dx 0, 0.24 at dx 40, silent from
					// about 67.
					if(phase_old<=0.7f&phase>=0.7f){
						float vol = 1f;

						vol = Mathf.Clamp01(1f-Mathf.Abs((GameState.cam_root.transform.position.x-transform.position.x)*0.015f))*0.6f;
						GameState.Audio.play_volume_rnd (GameState.Audio.KING.king_step, vol);
						if(GameState.Levels.cur_zone_type==levels.zones_types.river){
							if(GameState.Player.Hero.transform.position.x-15<transform.position.x){
								// Turning the effect off and on restarts it; it shows only while
								// the hero is less than 15 units ahead of the body.
								step[L_R].foot_hit_water.active = false;
								step[L_R].foot_hit_water.active = true;
							}
							// The landing foot's underwater parts are tinted and emit again; the
							// foot loop cleared them at lift-off.
							step[L_R].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.152f,0.584f,0.698f));
							step[L_R].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.152f,0.584f,0.698f));
							step[L_R].underwater[2].GetComponent<ParticleSystem>().emissionRate = 1f;
						}else{
							if(GameState.Player.Hero.transform.position.x-15<transform.position.x){
								step[L_R].foot_hit.active = false;
								step[L_R].foot_hit.active = true;
							}
						}
					}
					/////////------смотреть куда его понесло
					if(phase>0.8f&GameState.Player.Hero.transform.position.x>transform.position.x&steps2attak>0&!GameState.Player.Hero_bike.crashed()&!GameState.Player.Hero_bike.parachute){
						if(!GameState.Player.help.main_game&&GameState.Player.Hero.transform.position.x-10f<transform.position.x){
							GameState.POOL.general.help_fin_miss();
						}
						// Only steps taken with the hero within 5 units ahead count toward the
						// attack.
						if(GameState.Player.Hero.transform.position.x-5f<transform.position.x){
							steps2attak-=1;
						}
						// Reached only on the step that drops the counter to 0, since the block
						// needs it above 0 on entry: the main game queues a bomb drop 15 ahead,
						// otherwise the tutorial ends.
						if(steps2attak == 0){
							if(GameState.Player.help.main_game){
								GameState.PhotoCam.prepare_shot("general");
								GameState.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(GameState.Player.Hero.transform.position.x+15f),180f);
							}else{
								help_fin_miss();
							}
							GameState.Levels.airbox_ground_culldown=2;
						}
						phase = 0f;
						// Switch feet; the new flying foot lifts off from where it last landed.
						L_R+=1;
						if(L_R>1){L_R=0;}
						step[L_R].old_pos = step[L_R].pos;
						// follow is -1 for foot 0 and +1 for foot 1, and new_next is the other
						// foot; together they keep each foot on its own side in z.
						int follow = 1;
						if(L_R == 0){follow = -1;}
						int new_next =L_R+1;
						if(new_next>1){new_next=0;}

						// The target lands 8 to 11 units ahead of the hero (the int Random.Range
						// gives 0..3) in the hero's lane; if the hero is over 10 ahead, one more
						// stride is added.
						step[L_R].pos = new Vector3(GameState.Player.Hero.transform.position.x+8f+Random.Range(0,4),0f,GameState.Player.Hero.transform.position.z)+water_offset;
						if(GameState.Player.Hero.transform.position.x-10f>transform.position.x){
							step[L_R].pos = new Vector3(step[L_R].pos.x+step_length,0f,GameState.Player.Hero.transform.position.z)+water_offset;
						}

						// If the target crosses the other foot, it is placed one unit beside it on
						// its own side; & binds before ||, so each side's tests pair up. Example:
						// foot 1 aimed at z -2 with the other foot at z 0 becomes z 1.
						if(follow>0&step[L_R].pos.z<step[new_next].pos.z||follow<0&step[L_R].pos.z>step[new_next].pos.z){
							step[L_R].pos = new Vector3(step[L_R].pos.x,0f,step[new_next].pos.z+follow)+water_offset;
						}
						// Stride is capped at step_length from the lift-off point, then z is
						// clamped to the ±3.5 lane.
						if(step[L_R].pos.x-step[L_R].old_pos.x>step_length){
							step[L_R].pos = new Vector3(step[L_R].old_pos.x+step_length,step[L_R].pos.y,step[L_R].pos.z);
						}
						step[L_R].pos = new Vector3(step[L_R].pos.x,step[L_R].pos.y,Mathf.Clamp(step[L_R].pos.z,-3.5f,3.5f));
						// Walk speed scales with how far the hero is ahead: 0.7, then 0.9 past 5,
						// 1.5 past 15, 2.5 past 25 and 5 past 50 units.
						walk_speed=0.7f;
						if(GameState.Player.Hero.transform.position.x-5f>transform.position.x){walk_speed=0.9f;}
						if(GameState.Player.Hero.transform.position.x-15f>transform.position.x){walk_speed=1.5f;}
						if(GameState.Player.Hero.transform.position.x-25f>transform.position.x){walk_speed=2.5f;}
						if(GameState.Player.Hero.transform.position.x-50f>transform.position.x){walk_speed=5f;}
					}

					// Sway is sin(phase*220°)*2 applied on z, mirrored for foot 1, peaking at 2
					// near phase 0.41.
					float crl_height = Mathf.Sin(Mathf.Clamp01(phase)*220f*Mathf.Deg2Rad)*0.5f/0.25f;
					if(L_R == 1){crl_height*=-1;}
					// The body eases at rate 2 toward the feet's midpoint shifted 2 forward in x
					// and lowered by (foot distance - 8) clamped to 0..3; feet 10 apart lower it
					// by 2.
					transform.position = Vector3.Lerp(transform.position,new Vector3(((step[0].GO.transform.position.x+step[1].GO.transform.position.x)/2f),0f,((step[0].GO.transform.position.z+step[1].GO.transform.position.z)/2f))+water_offset+new Vector3(2f,-Mathf.Clamp(Vector3.Distance(step[0].GO.transform.position,step[1].GO.transform.position)-8f,0f,3f),crl_height),Time.deltaTime*2f);
					// Without a sword no swing happens: once the hero passes 7.5 behind the hands,
					// the counter is simply refilled.
					if(steps2attak<=0&_GS.using_sword == false){
						if(GameState.Player.Hero.transform.position.x > shadow.hends.transform.position.x-7.5f){
							steps2attak = _GS.steps2attak;
						}
					}
					/////---- Сам удар------------
					if(steps2attak<=0&_GS.using_sword == true){
						// The first sword attack shows a one-off message and saves the help flag.
						if(GameState.Player.help.mt09_sword==false){
							if(GameState.Player.Hero.transform.position.x > shadow.hends.transform.position.x-7.5f){
								GameState.MenuUi.call_plane_girl_str("kiwi_mt09_sword",NUI_menu._plane_girl_mode.online_message,NUI_kiwi._Atype.shock);
								GameState.Player.help.mt09_sword=true;
								GameState.SaveLoad.save_help();
							}
						}
						// Zoffset tracks the z gap between body and the hero's clamped lane, and
						// stops following as attak nears 1, locking the strike lane.
						Zoffset = Mathf.Lerp(Zoffset,transform.position.z-Mathf.Clamp(GameState.Player.Hero.transform.position.z,-3.5f,3.5f),Time.deltaTime*3f*(1f-Mathf.Clamp01(attak)));
						// The swing rises only while the hero is between 3 and 25 units ahead of
						// the hands; otherwise the sword retracts.
						if(GameState.Player.Hero.transform.position.x > shadow.hends.transform.position.x+3f){
							if(GameState.Player.Hero.transform.position.x < shadow.hends.transform.position.x+25f){
								float attak_Sin_old = attak;
								// Comparing old and new attak fires the sound at 0.2 and the
								// impact effect at 1 once per swing.
								attak = Mathf.Clamp01(attak+Time.deltaTime);
								if(attak_Sin_old<0.2f&attak>=0.2f){GameState.Audio.play(GameState.Audio.KING.sword);}
								if(attak_Sin_old<1f&attak>=1f){
									GameState.Audio.play(GameState.Audio.KING.falling_crown_sword);
									if(GameState.Levels.cur_zone_type==levels.zones_types.river){
										general_sword_hit_water.transform.position = shadow.hends.transform.position;
										general_sword_hit_water.active = false;
										general_sword_hit_water.active = true;
									}else{
										general_sword_hit.transform.position = shadow.hends.transform.position;
										general_sword_hit.active = false;
										general_sword_hit.active = true;
									}
								}
								// attak_Sin = sin(attak*270°) is halved when positive, so hand
								// scale dips to 0.5 at attak 1/3 and climbs back; at 1 the hands
								// are hidden.
								float attak_Sin = Mathf.Sin(attak*270f*Mathf.Deg2Rad);
								if(attak_Sin>0f){attak_Sin*=0.5f;}
								shadow.hends.transform.localScale = new Vector3(1f-attak_Sin,1f-attak_Sin,1f-attak_Sin);
								sword.transform.localEulerAngles = new Vector3(0f,90f,90f);
								// Strike frame; repeats each frame while attak holds at 1 and the
								// hero stays in reach.
								if(attak==1f){
									shadow.hends.transform.localScale = new Vector3(0f,0f,0f);
									GameObject bike =quavevan.bbike(GameState.Player.Hero);
									if(GameState.Player.Hero_bike.god==false&&!GameState.Player.Hero_bike.crashed()){
										// A hit needs the bike within 0.9 of the sword in z, with
										// no god flag and not crashed.
										if(Mathf.Abs(bike.transform.position.z-sword.transform.position.z)<0.9f){
											// With a life left or a cooldown running, the hero is
											// knocked aside instead of crashing; a life is taken
											// only when no cooldown is running.
											if(GameState.Player.hero_lifes.Count>0||GameState.Player.Hero_bike.god_culldown>0f){
												if(GameState.Player.Hero_bike.god_culldown<=0f){
													GameState.Player.destroy_life();
													GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position+new Vector3(0.2f,0.5f,0f));
												}
												// An active cooldown is kept within 0.3..1,
												// otherwise set to 1.
												if(GameState.Player.Hero_bike.god_culldown>0f){
													GameState.Player.Hero_bike.god_culldown=Mathf.Clamp(GameState.Player.Hero_bike.god_culldown,0.3f,1f);
												}else{
													GameState.Player.Hero_bike.god_culldown=1f;
												}
												GameState.Player.Hero_bike.drift_hold = 0f;
												// sword_hit_dir is the sign of the z gap (scaled by
												// 10000 then clamped), so the bike lands 0.91 from
												// the sword, just outside the 0.9 hit band, and is
												// steered away on auto drift.
												float sword_hit_dir =Mathf.Clamp((bike.transform.position.z-sword.transform.position.z)*1000*10,-1f,1f);
												bike.transform.position = new Vector3(bike.transform.position.x,bike.transform.position.y,sword.transform.position.z+sword_hit_dir*0.91f);
												GameState.Player.Hero_bike.drift_hold = 0f;
												GameState.Player.Hero_bike.cur_movement_angle = sword_hit_dir*-25f;
												GameState.Player.Hero_bike.movement_angle = sword_hit_dir*45f;
												GameState.Player.Hero_bike.auto_drift = true;
											}else{
												GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position+new Vector3(0.2f,0.5f,0f));
												GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);}
										}
									}
								}
							}else{
								// Retracting: attak falls at 0.25 per second, so from 1 it takes 2
								// seconds to drop below 0.5, where it is zeroed, the counter
								// refilled and a bomb drop queued 20 ahead.
								if(attak==1f){GameState.Audio.play(GameState.Audio.KING.sword_up);}
								attak = Mathf.Clamp01(attak-Time.deltaTime*0.25f);
								if(attak<0.5f){
									attak = 0f;
									steps2attak = _GS.steps2attak;
									GameState.PhotoCam.prepare_shot("general");
									GameState.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(GameState.Player.Hero.transform.position.x+20f),180f);
									GameState.Levels.airbox_ground_culldown=2;
								}
								float attak_Sin = Mathf.Sin(attak*270f*Mathf.Deg2Rad);
								if(attak_Sin>0f){attak_Sin*=0.25f;}
								shadow.hends.transform.localScale = new Vector3(1f-attak_Sin,1f-attak_Sin,1f-attak_Sin);
								// Sword tilt follows (1-attak)*180 but stops at 20 degrees.
								sword.transform.localEulerAngles = new Vector3(Mathf.Clamp((1f-attak)*180f,0f,20f),90f,90f);
							}
						}
						if(steps2attak<=0){
							// Sword height is 101-attak*100: 101 at rest, 1 at the strike.
							sword.transform.position = new Vector3(shadow.hends.transform.position.x,101f-attak*100f,shadow.hends.transform.position.z)+water_offset;
						}
					}else{
						// Outside an attack the sword is parked at height 1000 and the lean
						// relaxes to 0.
						sword.transform.position = new Vector3(0f,1000f,0f);
						Zoffset = Mathf.Lerp(Zoffset,0f,Time.deltaTime);
					}
					shadow.pelvis.transform.localPosition = new Vector3(shadow.pelvis.transform.localPosition.x,0f,Zoffset/3f);
					shadow.spine.transform.localPosition = new Vector3(shadow.spine.transform.localPosition.x,-Zoffset/3f,0);
					shadow.hends.transform.localPosition = new Vector3(shadow.hends.transform.localPosition.x,-Zoffset/3f,0);
					
					// Keep the body no more than 2.5 units behind the feet's midpoint in x.
					if(transform.position.x+2.5f<(step[0].GO.transform.position.x+step[1].GO.transform.position.x)/2f){transform.position = new Vector3((step[0].GO.transform.position.x+step[1].GO.transform.position.x)/2f-2.5f,transform.position.y,transform.position.z);}
					foreach(_step S in step){
						if(S==step[L_R]){
							// one_step = phase*2-0.5 splits the step: below 0 the heel turns to 30
							// degrees, from 0 to 0.5 it turns back and the underwater parts clear,
							// from 0.5 to 0.75 the target drifts toward the hero's lane, and the
							// foot lands at 1, phase 0.75.
							float one_step = phase*2f-0.5f;
							if(one_step<0f){
								S.Piatka.transform.localEulerAngles = new Vector3(0f,-(one_step+0.5f)*60f,0f);
							}
							if(one_step>0f&one_step<0.5f){
								if(step[L_R].underwater[2].GetComponent<ParticleSystem>().emissionRate>0){
									step[L_R].underwater[2].GetComponent<ParticleSystem>().emissionRate = 0f;
								}
								if(one_step>0.1f){
									step[L_R].underwater[0].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1f,1f,1f));
									step[L_R].underwater[1].transform.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1f,1f,1f));
								}
								S.Piatka.transform.localEulerAngles = new Vector3(0f,(one_step-0.5f)*60f,0f);
							}
							if(one_step>0.5f&one_step<0.75f){
								step[L_R].pos = Vector3.Lerp(step[L_R].pos,new Vector3(step[L_R].pos.x,0f,GameState.Player.Hero.transform.position.z),Time.deltaTime);
							}
							float h =0f;
							if(one_step>0f){
								// Roll is -30*sin(one_step*360°), so the foot tilts one way then
								// the other during flight.
								h =Mathf.Sin(Mathf.Clamp01(one_step)*360f*Mathf.Deg2Rad);
								S.GO.transform.eulerAngles = new Vector3(0f,0f,-h)*30;
							}
							// The foot moves from old_pos to pos with a lift of
							// sin(one_step*180°)*5 capped at 3, so it holds height 3 between
							// one_step about 0.2 and 0.8.
							S.GO.transform.position = Vector3.Lerp(step[L_R].old_pos,step[L_R].pos,Mathf.Clamp01(one_step))+new Vector3(0,Mathf.Clamp(Mathf.Sin(Mathf.Clamp01(one_step)*180f*Mathf.Deg2Rad)*5f,0f,3f),0f);
							danger.transform.position = step[L_R].pos;
							// The warning shows only in the first half of the flight and only if
							// the target is less than 5 units behind the hero.
							if(one_step>0&one_step<0.5f&step[L_R].pos.x+5f>GameState.Player.Hero.transform.position.x){danger_alpha = 1f;}
						}else{
							// The planted foot stays at its target.
							S.GO.transform.position = S.pos;
						}
					}
					// Leg anchors sit pelvis_height either side of the pelvis in z.
					leg_L.transform.position =pelvis.transform.position+new Vector3(0f,0f,pelvis_height);
					leg_R.transform.position =pelvis.transform.position-new Vector3(0f,0f,pelvis_height);
				}
			}
			// danger_alpha*2-1 is +1 or -1, so the marker fades fully in or out in about 1/6
			// second.
			danger_alpha_go = Mathf.Clamp01(danger_alpha_go+(danger_alpha*2-1)*Time.deltaTime*6f);
			if(GameState.Player.help.king_foot==false&&danger_alpha_go>0.9f){
				if(danger.transform.position.x+2f>GameState.Player.HeroBikeT.position.x){
					GameState.Player.help.king_foot = true;
				}
			}
			danger.GetComponent<MeshRenderer>().material.SetColor("_TintColor",new Color(0.95f,0.05f,0f,danger_alpha_go*0.4f));
			// Scale pulses between 1.2 and 1.0 six times per second; the y sign flips with L_R,
			// mirroring the marker for the other foot.
			float danger_scl = 1.2f-Mathf.Repeat(Time.time*6.0f,1.0f)*0.2f;
			danger.transform.localScale = new Vector3(danger_scl,danger_scl*(L_R*-2+1),danger_scl);
		}
	}
	/// <summary>
	/// Ends the tutorial encounter: laugh and message, enemy-lives element closed, rating saved,
	/// mission advanced, pain set on GameState.POOL.general, this one deactivated, then short
	/// boosts 15 and 30 units ahead of the camera at a random z within ±2.5.
	/// </summary>
	public void help_fin_miss(){
		GameState.Audio.play(GameState.Audio.KING.laught);
		GameState.MenuUi.call_plane_girl_str("kiwi_mt09_end",NUI_menu._plane_girl_mode.online_message,NUI_kiwi._Atype.passion);
		GameState.POOL.add_plane_shadow(GameState.cam_root.transform.position,60f);
		GameState.MenuUi.close_elements(GameState.MenuUi.elements.ene_lifes);
		GameState.MenuUi.slomo_timer = 1f;
		GameState.Player.rate.later = false;
		GameState.SaveLoad.save_rate();
		GameState.Levels.next_mission(false);
		GameState.POOL.general.pain = 1f;
		active = false;
		for(int i=1;i<3;i++){
			GameState.POOL.add_short_boost(new Vector3(GameState.cam_root.transform.position.x+i*15,0f,Random.Range(-2.5f,2.5f)),false);
		}
	}
	/// <summary>
	/// Runs after Update so the shadows follow final positions. The body shadow lies flat under it.
	/// Each foot shadow shifts forward by half the foot's height, plus 0.5 and less half the water
	/// offset, so a lifted foot casts ahead; step_r follows step[0] and step_l step[1].
	/// </summary>
	void LateUpdate () {
		shadow.GO.transform.position = new Vector3(transform.position.x, 0.05f, transform.position.z);
		shadow.step_r.transform.position = new Vector3(step[0].GO.transform.position.x+step[0].GO.transform.position.y*0.5f+0.5f-water_offset.y*0.5f, 0.05f, step[0].GO.transform.position.z);
		shadow.step_l.transform.position = new Vector3(step[1].GO.transform.position.x+step[1].GO.transform.position.y*0.5f+0.5f-water_offset.y*0.5f, 0.07f, step[1].GO.transform.position.z-0.3f);
	}
}
