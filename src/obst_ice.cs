/*
 * Drives an ice spike obstacle that grows its root to full height once the hero's x comes within 8
 * units. At full height, a bike in radius shatters it into physics pieces and takes a hit. Update
 * handles growth and hits, ice_crash hands the pieces to their rigidbodies, and LateUpdate then
 * shrinks them, keeps their reflections in step and deactivates the object. get_pos records the
 * starting layout of the pieces once, so each OnEnable can rebuild it.
 */
using UnityEngine;

public class obst_ice : MonoBehaviour {
	public Transform root;
	[System.Serializable]
	public class _prts{
		public GameObject GO;
		public Rigidbody RB;
		public Transform reflect;
        public Vector3 pos;
	}


    public _prts[] prts;
	float crash;
	float grow;
    float radius = 1.2f;
	public GameObject reflect;


    bool geted_pos;

    

    void get_pos(){
	    // This runs only on the first enable, before any piece has moved, so later enables restore
	    // the same positions.
	    if(!geted_pos){
		    geted_pos = true;
		    foreach(_prts P in prts){ P.pos = P.GO.transform.localPosition;}
	    }
    }

	void OnEnable () {
        get_pos();

		reflect.active = true;
		grow = 0;
		root.transform.localScale = new Vector3 (1f,0.4f,1f);
		root.gameObject.active = false;
		transform.eulerAngles = new Vector3 (0f,Random.Range(0,360),0f);
		crash = 0f;


		foreach(_prts P in prts){
			P.GO.active = true;
			P.reflect.gameObject.active = true;
			// Kinematic pieces hold their layout until ice_crash releases them.
			P.RB.isKinematic = true;
			P.GO.transform.localPosition = P.pos;
			P.GO.transform.localEulerAngles = new Vector3(270f,0f,0f);
			P.GO.transform.localScale = new Vector3(1f,1f,1f);

			// Each reflection starts as a copy of its piece, raised by 0.05.
			P.reflect.localPosition = P.GO.transform.localPosition + new Vector3(0,0.05f,0);
			P.reflect.localEulerAngles = P.GO.transform.localEulerAngles;
			P.reflect.localScale = P.GO.transform.localScale;
		}
	}
	
	void LateUpdate () {
		if(crash > 0){
			crash += Time.deltaTime;
			foreach(_prts P in prts){
				if(crash > 1){
					// After one second the pieces shrink; crash 1.5 gives scale 0.5, and scale
					// never goes below 0.2. The object switches off past 1.8.
					float sc = 2 - crash;
					sc = Mathf.Clamp(sc,0.2f,1f);
					P.GO.transform.localScale = new Vector3(sc,sc,sc);
				}
				if(P.GO.transform.position.y > 0){
					P.reflect.localPosition = P.GO.transform.localPosition;
					P.reflect.localEulerAngles = P.GO.transform.localEulerAngles;
					P.reflect.localScale = P.GO.transform.localScale;
					// The reflection copies the piece's local transform, then shifts by minus
					// wiev_vec in world space.
					P.reflect.position = P.reflect.position - GameState.cam_root_s.wiev_vec;

				}else{
					// A piece that falls below y 0 is hidden together with its reflection.
					P.GO.active = false;
					P.reflect.gameObject.active = false;
				}
			}
			if(crash > 1.8f){gameObject.active = false;}
		}
	}

	void Update () {

		if(transform.position.x < GameState.cam_root.transform.position.x - 15){gameObject.active = false;}

		if(crash == 0){
			// Operator precedence groups the hero checks together, so once grow has started it
			// continues without the hero.
			if(GameState.Player && GameState.Player.HeroBikeT && (GameState.Player.HeroBikeT.position.x > transform.position.x - 8) || grow > 0){
				if(grow == 0){
					GameState.POOL.crash_walls_point(transform.position,2f);
					GameState.Audio.play_rnd(GameState.Audio.SPECIAL.ice_up);
					root.gameObject.active = true;
					// Growth starts from 0.4 and gains 5 per second, reaching full height in 0.12
					// seconds. Hits are checked only at exactly 1, which Clamp01 reaches.
					grow = 0.4f;
				}
				grow = Mathf.Clamp01(grow + Time.deltaTime * 5f);
				root.transform.localScale = new Vector3(1f,grow,1f);

				if(grow == 1){
					GameObject[] bikes = GameObject.FindGameObjectsWithTag ("bike");
					foreach(GameObject B in bikes){
						bike b = B.GetComponent<bike>();
						if(!b.crashed()){
							if((B.transform.position - transform.position).magnitude < radius){
								// The pieces are released before the damage rule runs, each at a
								// random fraction of the bike's velocity.
								ice_crash(b.bike_velocity);
                                GameState.POOL.add_hit_obstacle(B.transform.position + new Vector3(0, 0.5f, 0));
                                GameState.POOL.add_hit_obstacle(transform.position + new Vector3(0, 1.5f, 0));
                                if (GameState.Player.HeroBikeT && GameState.Player.HeroBikeT.gameObject == B)
                                {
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
			}
		}
	}

	void ice_crash(Vector3 veloc){
		GameState.Audio.play_rnd(GameState.Audio.SPECIAL.hit_ice);
		crash = 0.01f;
		reflect.active = false;
		foreach(_prts P in prts){
			P.RB.isKinematic = false;
			P.RB.velocity = veloc * Random.Range(0f,1f);
			P.RB.angularVelocity = new Vector3(0f,0f,0f);
		}
	}
}
