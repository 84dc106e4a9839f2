/*
 * Animates a skeleton bomb thrower on a tower train part: an eight-direction camera-facing sprite
 * turns toward the hero, and a countdown in bomb_drop_phase drives spawning, holding and throwing
 * pooled bombs. The phase counts down from 1; crossing 0.75 spawns a bomb above the skeleton,
 * crossing 0.15 throws it, and reaching 0 spends one of cur_bomb. After the last bomb, a 2.5
 * cooldown starts and a bomb drop place is spawned ahead of the hero. When the part the hero is on
 * holds another active tower, this one follows that tower's phase half a cycle apart instead of
 * counting itself.
 */
using UnityEngine;

public class mt05_tower : MonoBehaviour {
	public GameObject tower;
	public GameObject skelet;

	private float ang = 0;
	private float sc = 1.3f;
	private float frame = 1;
	private int uvAnimationTileX = 6;                                           //Here you can place the number of columns of your sheet. 
	private int uvAnimationTileY = 5;                                           //Here you can place the number of rows of your sheet.


	internal GameObject opponent_bomb;
	/// <summary>
	/// Values in 0..1 are the throw cycle; values above 1 are an idle wait counted down at the same
	/// rate.
	/// </summary>
	internal float bomb_drop_phase = 1f;
	
	public int max_bomb = 3;
	/// <summary>
	/// Bombs left before cooldown; refilled to max_bomb at Start and each time it runs out.
	/// </summary>
	internal int cur_bomb = 3;
	
	// Use this for initialization
	void Start () {
		cur_bomb = max_bomb;
	}
	
	
	void Update () {
		if (tower.active) {
			GameObject prt = null;
			bool train_end = false;
			mt05_train tr05 = GameState.Levels.current_mission.GetComponent<mt05_train>();
			// Only another part than this one's parent is checked: a tower whose child 1 is active
			// becomes the partner to sync with, and any non-tower part sets train_end, which
			// freezes the countdown.
			if (tr05 && tr05.cur_train_prt && tr05.cur_train_prt != transform.parent.gameObject) {
				GameObject cbase = tr05.cur_train_prt.GetComponent<mt05_base>().content;
				if (cbase.name.Replace("(Clone)","") == "part_tower" && cbase.transform.GetChild(1).gameObject.active) {
					prt = cbase;
				}
				if (cbase.name.Replace("(Clone)","") != "part_tower") {
					train_end = true;
				}
			}
			
			skelet.transform.eulerAngles = new Vector3(0, GameState.cam_root.transform.eulerAngles.y, 0);
			// Skeleton angle relative to the camera, shifted by 22.5 so each 45-degree sector maps
			// to one direction index 0..7.
			float ang_cam = Mathf.Repeat((ang+22.5f) - GameState.cam_root.transform.eulerAngles.y, 360);
			int a_frame = (int)(ang_cam/45);
			
			
			
			skelet.transform.localScale = new Vector3(sc,sc,sc);
			// Directions 5 to 7 reuse rows 3, 2 and 1 mirrored by a negative Z scale, so only five
			// direction rows are needed.
			if (a_frame == 5) {
				skelet.transform.localScale = new Vector3(sc,sc,-sc);
				a_frame = 3;
			}
			if (a_frame == 6) {
				skelet.transform.localScale = new Vector3(sc,sc,-sc);
				a_frame = 2;
			}
			if (a_frame == 7) {
				skelet.transform.localScale = new Vector3(sc,sc,-sc);
				a_frame = 1;
			}
			int an_frame = 0;
			if (bomb_drop_phase < 0.75f && bomb_drop_phase > 0.15f) {
				an_frame = 4;
			}
			if (bomb_drop_phase < 0.15f ) {
				an_frame = 5;
			}
			
			// Row per direction, column per pose: mirrored direction 6 becomes 2, and with pose 4
			// that gives frame 17, which is cell u 4, v 2.
			frame = 1 + a_frame*6 + an_frame;
			
			set_frame();
		
			if (GameState.Player.Hero) {
		        if (Mathf.Abs(GameState.Player.Hero.transform.position.x - skelet.transform.position.x) < 9) {
		            // Within 9 units in X, ang follows the hero from the Atan2 of the X and Z
		            // deltas minus 90.
		            ang = Mathf.Atan2(GameState.Player.Hero.transform.position.x - skelet.transform.position.x, GameState.Player.Hero.transform.position.z - skelet.transform.position.z) * Mathf.Rad2Deg - 90;
		        }
		        if (Mathf.Abs(GameState.Player.Hero.transform.position.x - skelet.transform.position.x) < 5) {
		        	// Previous phase, used below to catch the single frame each threshold is
		        	// crossed.
		        	float bomb_phase_cash = bomb_drop_phase;
		        	
		        	if (!train_end) {
			        	if (!prt) {
							// Counts down at 0.5 per second: a full cycle from 1 takes two
							// seconds, the 2.5 cooldown five.
							bomb_drop_phase = Mathf.Clamp(bomb_drop_phase - Time.deltaTime*0.5f, 0, 10);
						} else {
		        			// Half a cycle apart from the partner; while the partner waits above
		        			// 1, or is below 0.55 with under two bombs left, this one holds at 1.
		        			bomb_drop_phase = Mathf.Repeat(prt.GetComponent<mt05_tower>().bomb_drop_phase + 0.5f,1f);
		        			if (prt.GetComponent<mt05_tower>().bomb_drop_phase > 1) {
		        				bomb_drop_phase = 1f;
		        			}
		        			if (prt.GetComponent<mt05_tower>().bomb_drop_phase < 0.55f && prt.GetComponent<mt05_tower>().cur_bomb < 2) {
		        				bomb_drop_phase = 1f;
		        			}
						}
					}
						
			        // Crossing 0.75 downward spawns a tiny pooled bomb, first deactivating any
			        // bomb still held.
			        if (bomb_drop_phase < 0.75f && bomb_phase_cash >= 0.75f) {
			        	if (opponent_bomb) {
			        		opponent_bomb.active = false;
			        		opponent_bomb = null;
			        	}
			        	opponent_bomb = GameState.POOL.add_bomb(skelet.transform.position, false);
			        	opponent_bomb.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
			        }
			        
			        // Throw: aims just ahead of the hero, adds every train part to the bomb's
			        // excludes list, then lets go of the reference.
			        if (opponent_bomb && bomb_drop_phase <= 0.15f && bomb_phase_cash > 0.15f) { // throw
			        	bomb bscript = opponent_bomb.GetComponent<bomb>();
			        	bscript.BOMBtype = bomb._Btype.deployed;
			        	Vector3 opp_direct = quavevan.way_train_tower_bomb(GameState.Player.Hero.transform.position.x+5 + Random.Range(1f,2f));
			        	GameState.Audio.play_rnd(GameState.Audio.FX.throwing);
			        	bscript.direct = opp_direct;
			        	bscript.droped = true;
			        	bscript.life = 2;
			        	bscript.droped_from = opponent_bomb.transform.position;
			        	if (tr05) {
					        foreach (GameObject el in tr05.Train) {
								bscript.excludes.Add(el);	
					        }
						}
			        	opponent_bomb = null;
			        }
			        
			        // End of a cycle spends one bomb; after the last, waits from 2.5 and places a
			        // drop marker 12 units ahead of the hero at Z ±3.15 on his side.
			        if (bomb_drop_phase == 0) {
			        	bomb_drop_phase = 1;
			        	cur_bomb -= 1;
			        	if (cur_bomb < 1) {
			        		bomb_drop_phase = 2.5f;
			        		cur_bomb = max_bomb;
			        		float znak = -90;
			        		if (GameState.Player.Hero.transform.position.z > skelet.transform.position.z) {
			        			znak = 90;
			        		}
			        		GameState.POOL.add_bomb_drop_place(new Vector3(GameState.Player.Hero.transform.position.x + 12, 0, znak*0.035f), znak);
			        	}
			        }
			    }
			    
			    if (opponent_bomb) {
			    	// The held bomb trails a point above the skeleton that rises with its scale,
			    	// lerping at rate 20.
			    	opponent_bomb.transform.position = Vector3.Lerp(opponent_bomb.transform.position, skelet.transform.position + new Vector3(0, 1 + opponent_bomb.transform.localScale.x*0.5f, 0), Time.deltaTime*20);
		    	} 
			    // If the biker is no longer riding, the held bomb is deactivated and the cycle
			    // restarts from 1.
			    if (opponent_bomb && GameState.Player.Hero_biker.biker_do != biker._biker_do.ride_bike) {
			    	opponent_bomb.active = false;
		    		opponent_bomb = null;
		    		bomb_drop_phase = 1;
		    	}
		    }
		} else {
			// An inactive tower deactivates any bomb it still holds.
			if (opponent_bomb) {
				opponent_bomb.active = false;
				opponent_bomb = null;
			}
		}
	}
	
	void set_frame () {
		// Calculate index
		int animationIndex = (int)(frame-1);
		
		// The 6x5 sheet wraps at 30 cells; row math matches the hostage sprite's flipped Y offset.
		animationIndex %= uvAnimationTileX * uvAnimationTileY;   //reset anims
		
		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		// uv -- from <0;0> to <1;1>
		int u = animationIndex % uvAnimationTileX;
		int v = animationIndex / uvAnimationTileX;
		
		Vector2 offset = new Vector2 (u * size.x, (1.0f - v * size.y-size.y));
			
		skelet.transform.GetChild(0).GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
		skelet.transform.GetChild(0).GetComponent<Renderer>().material.SetTextureScale ("_MainTex", size);
	}	
}
