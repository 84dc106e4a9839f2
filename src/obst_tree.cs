/*
 * Places a tree with a random quarter-turn heading and size. When a bike touches it, the tree
 * hurts that bike and swings along the bike's direction, playing AC back as swing decays from 1 to
 * 0 over two seconds.
 */
using UnityEngine;

public class obst_tree : MonoBehaviour {
	public AnimationCurve AC;
	public Transform root;
	public Transform mesh;
	public Transform shadow;
	float radius = 1.25f;
	GameObject old_bike;

	float swing;
	int hide_wall_timer = 0;

	void OnEnable () {
		transform.eulerAngles = new Vector3 (270f,Random.Range (0,4) * 90 + Random.Range (-5f,5f),0f);
		float sc = Random.Range (0.85f,1.15f);
		transform.localScale = new Vector3 (sc,sc,sc);
		// The hit radius follows size; scale 1.1 gives radius 1.21.
		radius = sc * 1.1f;
		shadow.transform.position = transform.position + new Vector3 (0,0.075f,0);
		swing = 0;
		old_bike = null;
		// Walls near the tree are hidden two Update calls after enabling.
		hide_wall_timer = 2;
	}

	void Update () {
		if(hide_wall_timer > 0){
			hide_wall_timer --;
			if(hide_wall_timer == 0){
				GameState.POOL.hide_walls_point(transform.position,2f);
			}
		}

		if(transform.position.x < GameState.cam_root.transform.position.x - 15){gameObject.active = false;}


		// Hits are allowed again once swing falls below 0.5, which is one second into a swing;
		// old_bike stops the same bike from retriggering.
		if(swing < 0.5f){
			GameObject[] bikes = GameObject.FindGameObjectsWithTag ("bike");
			foreach(GameObject B in bikes){
				bike b = B.GetComponent<bike>();
				if(!b.crashed() && old_bike != B){
					if((B.transform.position - transform.position).magnitude < radius){
						start_swing(b.cur_movement_angle);
						GameState.Audio.play_rnd(GameState.Audio.SPECIAL.hit_wood);
						old_bike = B;
                        GameState.POOL.add_hit_obstacle(B.transform.position + new Vector3(0, 0.5f, 0));
                        if (GameState.Player.HeroBikeT && GameState.Player.HeroBikeT.gameObject == B)
                        {
                            // A life is lost only when the cooldown is spent; the cooldown is then
                            // set to 1 or clamped into 0.3..1. With no lives and no cooldown, the
                            // hero crashes.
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
					}
				}
			}
		}


		if(swing > 0){
			swing = Mathf.Clamp01(swing - Time.deltaTime * 0.5f);
			// AC maps the remaining swing to the root's y angle.
			root.localEulerAngles = new Vector3(0,AC.Evaluate(swing),0);
		}
	}

	void start_swing(float ang){
		swing = 1f;
		root.localEulerAngles = new Vector3 (0f,0f,0f);
		// Detaching the mesh and shadow keeps them in place while the parent turns to the bike's
		// heading. Reattaching afterwards leaves the root's rotation to carry the swing.
		mesh.parent = null;
		shadow.parent = null;
		transform.eulerAngles = new Vector3 (270f,ang,0f);
		root.localEulerAngles = new Vector3 (0f,0f,0f);
		mesh.parent = root;
		shadow.parent = transform;
	}

}
