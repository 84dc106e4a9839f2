/*
 * Turns particles into meteor impacts. Emission is off from Start, and each Update explodes every
 * particle whose remaining lifetime is between 0.5 and 1. An uncrashed player bike within 1.5
 * units on the ground plane loses a life or cooldown, or crashes if it has neither. Every
 * exploding particle breaks nearby walls and spawns a bang. It is then parked at x -50 with
 * lifetime 0.5, so it never triggers again. The object disables itself once no particles remain.
 */
using UnityEngine;

public class meteor : MonoBehaviour {
	public ParticleSystem PS;
	private ParticleSystem.Particle[] PRST;
	public bool bang_decor = false;

	// Use this for initialization
	void Start () {
		PS.enableEmission = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(PS.particleCount > 0) {
			// The array is reallocated every frame to match the current particle count.
			PRST = new ParticleSystem.Particle[PS.particleCount];
			PS.GetParticles(PRST);
			for(int c=0;c<PRST.Length;c++) {
				if(PRST[c].remainingLifetime<1 && PRST[c].remainingLifetime > 0.5f) {
					if(!GameState.Player.Hero_bike.crashed()) {
					Vector2 my_pos = new Vector2(PRST[c].position.x - GameState.Player.HeroBikeT.position.x, PRST[c].position.z - GameState.Player.HeroBikeT.position.z); 
					if(my_pos.magnitude < 1.5f) {
						
						// A life is spent only when god_culldown is 0 or less, and god_culldown is
						// then set to 1. During an active cooldown it is only raised to at least
						// 0.3.
						if(GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0) {
							if(GameState.Player.Hero_bike.god_culldown <= 0) {
								GameState.Player.destroy_life();
								GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position + new Vector3(0.2f, 0.5f, 0f));
							}
							if(GameState.Player.Hero_bike.god_culldown > 0) {
								GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown, 0.3f, 1);
							} else {
								GameState.Player.Hero_bike.god_culldown = 1;
							}
						} else {
							GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
						}
					}
					}
					GameState.POOL.crash_walls_point(PRST[c].position, 3f);
					if(bang_decor) {
						GameState.POOL.add_bang_decor(PRST[c].position + new Vector3(0f, 0.5f, 0f));
					} else {
						GameState.POOL.add_bang(PRST[c].position + new Vector3(0f, 0.5f, 0f), true, false);
					}
					PRST[c].remainingLifetime = 0.5f;
					PRST[c].position = new Vector3(-50,0,0);
				}
			}
			PS.SetParticles(PRST, PRST.Length);
		} else {
			gameObject.active = false;
		}
		
	}
}
