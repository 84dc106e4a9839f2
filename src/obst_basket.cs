/*
 * Runs a sand-basket obstacle through stages driven by hit. A bike touching the basket knocks it
 * along the bike's heading while curves set its height and tumble. If it lands inside the water
 * border, a sand tower grows in its place. A bike touching the tower costs the hero a life or
 * crashes other bikes, and the tower then shrinks away via break_tower. The object switches off
 * when left 15 units behind the camera root or when the basket lands outside the border, and
 * OnEnable resets every stage for reuse.
 */
using UnityEngine;

public class obst_basket : MonoBehaviour {
	public AnimationCurve basket_y;
	public AnimationCurve tower_sc_X;
	public AnimationCurve tower_sc_Y;
	public Transform basket;
	public Transform sand_tower;
	public Transform crash;
	public float break_tower;
	float radius = 1f;
	
	float hit;
	Vector3 B_velos = new Vector3(0,0,0);

	float zangle;
	float xturn;
	float yturn;
    int hide_wall_timer = 0;

    void OnEnable () {
        // Wall hiding waits two Update calls after enabling, then runs once.
        hide_wall_timer = 2;
		basket.gameObject.active = true;
		basket.localPosition = new Vector3 (0f,0f,0.316f);
		xturn = Random.Range(0,300);
		yturn = Random.Range(0,300);
		zangle = Random.Range(0,360);
		basket.localEulerAngles = new Vector3 (0f,0f,zangle);
		sand_tower.gameObject.active = false;
		hit = 0;
		break_tower = 0;
		crash.gameObject.active = false;
	}
	
	void Update () {
        if (hide_wall_timer > 0)
        {
            hide_wall_timer--;
            if (hide_wall_timer == 0)
            {
                GameState.POOL.hide_walls_point(transform.position, 2f);
            }
        }

		if(hit == 0){
			if(transform.position.x < GameState.cam_root.transform.position.x - 15){gameObject.active = false;}
			GameObject[] bikes = GameObject.FindGameObjectsWithTag ("bike");
			foreach(GameObject B in bikes){
				bike b = B.GetComponent<bike>();
				if(!b.crashed()){
					if((B.transform.position - transform.position).magnitude < radius){
						GameState.Audio.play_rnd(GameState.Audio.SPECIAL.sand_backet);
						GameState.POOL.add_hit_obstacle(transform.position + new Vector3(0, 0.5f, 0));
                        // The bike's movement angle plus 90 degrees becomes the launch angle,
                        // which hit_basket turns into a velocity.
                        hit_basket(b.cur_movement_angle + 90);
					}
				}
			}
		}else{
			if(hit < 1){
				// Horizontal motion integrates B_velos, while height comes straight from basket_y
				// at the current hit value. The curve over 0..1 defines the arc, and at 2 per
				// second the flight lasts about half a second.
				basket.position = new Vector3(basket.position.x + B_velos.x * Time.deltaTime,basket_y.Evaluate(hit),basket.position.z + B_velos.z * Time.deltaTime);
				basket.localEulerAngles = new Vector3(Mathf.Repeat(hit * xturn,360),Mathf.Repeat(hit * yturn,360),zangle);
				hit += Time.deltaTime * 2;
			}
			// In the second stage, with hit in 1..2 and no break yet, the tower spawns on the
			// first frame and then grows at 4 per second, taking about a quarter second.
			if(hit > 1 & hit < 2 & break_tower == 0){
				if(!sand_tower.gameObject.active){
					GameState.POOL.add_hit_obstacle(basket.position);
                    // A landing only counts when the basket's z minus 0.5 lies within
                    // water_border_new of zero; otherwise the whole obstacle is switched off.
                    if (Mathf.Abs(basket.position.z - 0.5f) < GameState.Levels.water_border_new)
                    {
                        GameState.Audio.play_rnd(GameState.Audio.SPECIAL.sand_castle);
                        GameState.POOL.crash_walls_point(basket.position, 2f);
                        GameState.POOL.crash_ene_point(basket.position, 2f);
                        sand_tower.gameObject.active = true;
                        sand_tower.position = basket.position - new Vector3(0, 0.3f, 0);
                        sand_tower.localEulerAngles = new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), Random.Range(0, 360));
                        basket.position = basket.position - new Vector3(0, 50, 0);
                        quavevan.add_cur_score("sand_tower");
                    }
                    else { gameObject.active = false; }
				}
				// The curves are sampled at hit-1, which runs 0..1 across this stage; the local z
				// axis takes tower_sc_Y.
				sand_tower.localScale = new Vector3(tower_sc_X.Evaluate(hit-1),tower_sc_X.Evaluate(hit-1),tower_sc_Y.Evaluate(hit-1));
				hit += Time.deltaTime * 4;
			}
			// Castle hits start once the castle stands, using 1.5 times the radius around
			// sand_tower's position.
			if(hit > 0.5f & break_tower == 0 & sand_tower.gameObject.active){
				if(sand_tower.position.x < GameState.cam_root.transform.position.x - 15){gameObject.active = false;}
				GameObject[] bikes = GameObject.FindGameObjectsWithTag ("bike");
				foreach(GameObject B in bikes){
					bike b = B.GetComponent<bike>();
					if(!b.crashed()){
						if((B.transform.position - sand_tower.position).magnitude < radius * 1.5f){

                            if (GameState.Player.HeroBikeT && GameState.Player.HeroBikeT.gameObject == B)
                            {
                                // With lives left or a running god_culldown, a life is lost only
                                // when the cooldown is spent. The cooldown is then set to 1, or
                                // clamped into 0.3..1 if it was running, so 0.1 becomes 0.3. With
                                // neither, the hero crashes.
                                if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0)
                                {
                                    if (GameState.Player.Hero_bike.god_culldown <= 0)
                                    {
                                        GameState.Player.destroy_life();
                                        GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position + new Vector3(0.2f, 0.5f, 0));
                                    }
                                    if (GameState.Player.Hero_bike.god_culldown > 0) { GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown, 0.3f, 1f); }
                                    else { GameState.Player.Hero_bike.god_culldown = 1f; }
                                }
                                else
                                {
                                    GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
                                }
                            }
                            else if (!b.god)
                            {
                                b.crash(b.bike_velocity);
                            }

							GameState.POOL.add_hit_obstacle(sand_tower.position + new Vector3(0, 0.5f, 0));
							crash.position = (new Vector3(sand_tower.position.x,0.6f,sand_tower.position.z));
							break_tower = 0.01f;
							crash.gameObject.active = true;
						}
					}
				}
			}
			if(break_tower > 0){
				break_tower += Time.deltaTime;
				if(break_tower >= 1){gameObject.active = false;}
				// The tower shrinks to nothing by 0.5 seconds after the break; break_tower 0.25
				// gives scale 0.5. The object deactivates once break_tower reaches 1.
				float sc = Mathf.Clamp01(1 - break_tower * 2);
				sand_tower.localScale = new Vector3(sc,sc,sc);
			}
		}
	}

	void hit_basket(float ang){
		hit = 0.01f;
		// Converts degrees into a horizontal unit vector, with sine on x and cosine on z, scaled
		// to speed 15; an angle of 90 gives (15,0,0).
		B_velos = new Vector3(Mathf.Sin(ang * Mathf.Deg2Rad),0,Mathf.Cos(ang * Mathf.Deg2Rad)) * 15;
	}
}
