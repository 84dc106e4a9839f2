/*
 * Drives a camera-facing sprite hostage that stands on a train part and hops about while the hero
 * approaches. She then leaps off in an arc toward a spot ahead of the hero, where she is either
 * caught or falls and fades out. LateUpdate runs everything as a state machine keyed on jump: 0 is
 * walking, values between 0 and 1 mean waiting to leap, 1 to 2 is the flight and 2 to 3 the fall.
 * Each frame the chosen sprite-sheet cell is written to the child renderer by set_frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class mt05_hostage : MonoBehaviour {
	
	private int women_type = 0;  //тип девушек 0-blonde; 1-brunette; 2-redhead;
	
	/// <summary>
	/// Phase of the leap state machine; from 1 upward it is advanced by frame time and doubles as
	/// the interpolation parameter of the flight and fall.
	/// </summary>
	internal float jump=0;

	private float off = 0;
	private float Rangle = 0;
	
	private int uvAnimationTileX = 5;                                           //Here you can place the number of columns of your sheet. 
	private int uvAnimationTileY = 4;                                           //Here you can place the number of rows of your sheet.
	/// <summary>
	/// One-based sprite cell; each girl type owns a row of five cells, so type*5+1 is standing, +2
	/// walking, +3 flying, +4 and +5 the late-flight poses.
	/// </summary>
	private float frame = 1;
	
	internal Vector3 jump_from = new Vector3();
	internal Vector3 jump_to = new Vector3();
	
	private mt05_train tr05; // just cache
	
	void Start () {
		tr05 = GameState.Levels.current_mission.GetComponent<mt05_train>();
		if (Random.Range(0,2) == 0) {
			// Mirrors the sprite child on X at random; the 1.2 Y and Z scale is the same either
			// way.
			transform.GetChild(0).localScale = new Vector3(-1,1.2f,1.2f);
		} else {
			transform.GetChild(0).localScale = new Vector3(1,1.2f,1.2f);
		}
		// Integer Random.Range excludes the upper bound, so this yields 0, 1 or 2, one per sprite
		// row used.
		women_type = Random.Range(0,3);
		// Per-hostage phase offset for the step and hop sine, so different hostages don't move in
		// step.
		off = Random.Range(0f,10f);
		transform.position += new Vector3(Random.Range(-0.5f, 0.5f), 0, (Random.Range(-0.5f, 0.5f)));
	}
	
	void LateUpdate () {
		//BILLBOARD
		transform.eulerAngles = new Vector3(0, GameState.cam_root.transform.eulerAngles.y, 0);
		
		
		//walking 
		if (jump == 0 && GameState.Player.Hero) {
			if (GameState.Player.Hero.transform.position.x > transform.position.x-10) {
				if ((Mathf.Sin(Time.time*10+off)>0)) {
					// Re-rolls facing only on the frame a step starts, i.e. when the previous
					// frame was still the standing cell.
					if (frame==(women_type * 5 + 1)) {
						if (Random.Range(0,2) == 0) {
							transform.GetChild(0).localScale = new Vector3(-1,1.2f,1.2f);
						} else {
							transform.GetChild(0).localScale = new Vector3(1,1.2f,1.2f);
						}
					}
					frame = (women_type * 5 + 2);
					// Steps 1.5 units per second along heading Rangle, then keeps local X and Z
					// inside the ±0.5 footprint.
					transform.localPosition += new Vector3 (Mathf.Sin(Rangle*Mathf.Deg2Rad),0, Mathf.Cos(Rangle*Mathf.Deg2Rad))*Time.deltaTime*1.5f;
					transform.localPosition = new Vector3 (Mathf.Clamp(transform.localPosition.x,-0.5f,0.5f),transform.localPosition.y,Mathf.Clamp(transform.localPosition.z,-0.5f,0.5f));
				} else {
					frame = (women_type * 5 + 1);
					// A new heading is rolled on every rest frame, so each step goes a random way.
					Rangle = Random.Range(0,360);
				}
							
				// Only the positive half of the sine lifts her, up to 0.35 above the 1.6 base
				// height.
				transform.localPosition = new Vector3(transform.localPosition.x, 1.6f + Mathf.Clamp(Mathf.Sin(Time.time*10+off)*0.35f,0f,1f),transform.localPosition.z);
			} else {
				frame = (women_type * 5 + 1);
				transform.localPosition = new Vector3(transform.localPosition.x, 1.6f, transform.localPosition.z);
			}
			
			// Arms the leap once the hero is past a point 3 units behind the parent in X and is on
			// the train part that is this object's grandparent.
			if (GameState.Player.Hero.transform.position.x > transform.parent.position.x - 3 && tr05.cur_train_prt && tr05.cur_train_prt.transform == transform.parent.parent) {
				jump = 0.1f;
			}
		}
		
		//JUMPING
		if (jump > 0 && GameState.Player.Hero) {
			// Waiting phase: the start point is re-recorded every frame, and the landing aims 11
			// units ahead of the hero, with Z mirrored from her offset times 10 (clamped to ±2)
			// plus a random shift of -1.5, 0 or 1.5.
			if (jump < 1) {
				if (GameState.Player.Hero.transform.position.x > transform.parent.position.x-0.75f && tr05.cur_train_prt && tr05.cur_train_prt.transform == transform.parent.parent) {
					jump = 1;
				}
				transform.localPosition = new Vector3(transform.localPosition.x, 1.75f, transform.localPosition.z);
				frame = (women_type * 5 + 1);
				
				jump_from = transform.position;
				jump_to = new Vector3(GameState.Player.Hero.transform.position.x+11, 0.25f, -Mathf.Clamp(transform.position.z*10,-2f,2f) + Random.Range(-1,2)*1.5f);
				// True only on the frame jump is set to 1; the first leap ever also shows a hint
				// and stores the help flag.
				if (jump >= 1) {
					GameState.Audio.play_rnd(GameState.Audio.FX.throwing);
					if (!GameState.Player.help.mt05_take_she) {
						GameState.MenuUi.call_plane_girl_str ("kiwi_mt10_take_them", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.shock);
						GameState.Player.help.mt05_take_she = true;
						GameState.SaveLoad.save_help();
						
						GameState.MenuUi.slomo_timer=1; // 1 second slowmotion
					}
				}
			}
			
			// The phase checks are separate ifs, so a phase change falls into the next block in
			// the same frame. Here t = jump-1 drives the lerp, and the added sine arc peaks 2
			// units up at jump 1.5.
			if(jump >= 1 && jump < 1.5f) {
				jump += Time.deltaTime;
				transform.position = Vector3.Lerp(jump_from, jump_to, jump-1)+new Vector3(0,Mathf.Sin((jump-1)*180f*Mathf.Deg2Rad)*2,0);
				frame = (women_type * 5 + 3);
			}
			if(jump >= 1.5f && jump < 2) {
				// Slows from full rate at 1.5 to a fifth of it by 1.7; at 1.6 the factor is
				// 1-0.5*0.8 = 0.6.
				jump += Time.deltaTime*(1-Mathf.Clamp01((jump-1.5f)*5)*0.8f);
				float ty_target = 0.4f;
				if (GameState.Levels.cur_zone_type == levels.zones_types.river) {
					ty_target = 0;
				}
				// The landing point eases toward a spot just ahead of the hero that sways up to 5
				// units in X; height 0 in river zones, else 0.4.
				jump_to = Vector3.Lerp(jump_to, new Vector3(GameState.Player.Hero.transform.position.x+1+Mathf.Sin((jump-1)*180f*Mathf.Deg2Rad)*5f,ty_target,jump_to.z), Time.deltaTime);
				
				transform.position = Vector3.Lerp(jump_from, jump_to, jump-1)+new Vector3(0,Mathf.Sin((jump-1)*180*Mathf.Deg2Rad)*2,0);
				frame = (women_type * 5 + 4);
				if (jump>=1.6f) {frame += 1;}
				transform.GetChild(0).localEulerAngles = new Vector3(35, 90,Mathf.Sin((jump-1.5f)*700*Mathf.Deg2Rad)*15);
				// Caught when within 1 unit of a point 0.35 above the hero: adds score, gives the
				// bike a one-second god cooldown and removes the hostage.
				if ((GameState.Player.Hero.transform.position + new Vector3 (0,0.35f,0) - transform.position).magnitude < 1f) {
					List<string> take_lines = new List<string>();
					take_lines.Add("kiwi_mt05_take_girl");
					GameState.MenuUi.call_plane_girl(take_lines, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
					quavevan.add_cur_score("saved_hostage");
					GameState.Player.Hero_bike.god_culldown = 1;
					GameState.Player.Hero_bike.culldown_color = Color.white;
					GameState.Player.hero_get_woman = 1;
					GameState.Audio.take_princess();
					Destroy(gameObject);
				}
				// Missed: the fall starts from her current position.
				if (jump>=2) {
					GameState.Audio.play(GameState.Audio.FX.hero_crash);
					jump_from = transform.position;
					List<string> kill_lines = new List<string>();
					kill_lines.Add("kiwi_mt05_kill_girl");
					GameState.MenuUi.call_plane_girl(kill_lines, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.shock);
				}
			}
			// Fall: moves 1 unit in X per second on a one-unit sine hop, spins 90 degrees per
			// second and flickers alpha seven times per second until jump reaches 3.
			if(jump >= 2) {
				jump += Time.deltaTime;
				transform.GetChild(0).localEulerAngles = new Vector3(35, 90,(jump-2)*90);
				jump_to = Vector3.Lerp(jump_to, new Vector3(GameState.Player.Hero.transform.position.x+1+Mathf.Sin((jump-1)*180f*Mathf.Deg2Rad)*5,0.3f,jump_to.z), Time.deltaTime);
				transform.position = jump_from + new Vector3 (jump-2, Mathf.Sin((jump-2)*180*Mathf.Deg2Rad),0);
				transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor ("_TintColor", new Color(0.5f,0.5f,0.5f, Mathf.Repeat(jump*7f,1)) );
			}
			if (jump >= 3 ) {
				Destroy(gameObject);
			}
		}
		set_frame();
	}
	
	
	
	
	
	
	void set_frame () {
		// frame is one-based; the modulo wraps indices past the 20 cells.
		int animationIndex = (int)(frame-1);
		
		animationIndex %= uvAnimationTileX * uvAnimationTileY;   //reset anims
		
		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		// uv -- from <0;0> to <1;1>
		int u = animationIndex % uvAnimationTileX;
		// Rows count from the top while UV origin is bottom-left, hence the flipped Y offset;
		// frame 7 gives index 6, u 1, v 1, offset (0.2, 0.5).
		int v = animationIndex / uvAnimationTileX;
		
		Vector2 offset = new Vector2 (u * size.x, (1.0f - v * size.y-size.y));
			
		transform.GetChild(0).GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
		transform.GetChild(0).GetComponent<Renderer>().material.SetTextureScale ("_MainTex", size);
	}
}
