/*
 * Opens a lava hole once its x is less than the hero's x plus 3. For the next second it grows its
 * root from half to full size and hurts bikes inside radius. It deactivates once it is 15 units
 * behind the camera root.
 */
using UnityEngine;

public class obst_hell : MonoBehaviour {
	public Transform root;
	public GameObject lava;
	float radius = 1.1f;

	float emit_timer;
	GameObject old_b;

	void OnEnable () {
		transform.eulerAngles = new Vector3 (0f,Random.Range(0,360),0f);
		lava.active = false;
		root.localScale = new Vector3 (0.5f,0.5f,0.5f);
		emit_timer = 0;
		old_b = null;
	}

	void Update () {
        // lava.active doubles as the opened flag, so the sound and wall crash run once per spawn.
        if (GameState.Player && GameState.Player.HeroBikeT && transform.position.x < (GameState.Player.HeroBikeT.position.x + 3) && !lava.active)
        {
            GameState.Audio.play_rnd(GameState.Audio.FX.lava_hole);
            GameState.POOL.crash_walls_point(transform.position, 2f);
            lava.active = true;
        }

        if (lava.active & emit_timer < 1f){
			emit_timer += Time.deltaTime;
            // Scale reaches 1 after about 0.17 seconds; emit_timer 0.1 gives 0.8.
            float new_scale = Mathf.Clamp01(0.5f + emit_timer * 3f);
            root.localScale = new Vector3(new_scale, new_scale, new_scale);

			GameObject[] bikes = GameObject.FindGameObjectsWithTag ("bike");
			foreach(GameObject B in bikes){
				bike b = B.GetComponent<bike>();
				// old_b holds only the last bike hit, so the same bike is not hit again unless
				// another bike is hit in between.
				if(!b.crashed() && old_b != B){
					if((B.transform.position - transform.position).magnitude < radius){
						old_b = B;
                        GameState.POOL.add_hit_obstacle(B.transform.position + new Vector3(0, 0.5f, 0));

                        if (GameState.Player.HeroBikeT && GameState.Player.HeroBikeT.gameObject == B)
                        {
                            // Burning is set on the hero's bike and rider before the life check,
                            // so it applies even when a running cooldown spares a life.
                            GameState.Player.Hero_bike.burning = 1;
                            GameState.Player.Hero_biker.burning = 1;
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
		if(transform.position.x < GameState.cam_root.transform.position.x - 15){gameObject.active = false;}

	}
}
