/*
 * Treats each particle of the attached system as a falling bomb, checked every frame against
 * pooled targets under plane_shot_root and against the hero's bike. A particle up to 0.45 ahead of
 * an active target on x and within 1 on z deactivates that target for a coin and a sound. A
 * particle within 1.1 of the bike costs a life, or crashes the bike when no lives and no
 * invulnerability remain, then explodes and is removed. With no particles left, the object
 * deactivates.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class airbomb_controller : MonoBehaviour {
	public ParticleSystem Particles;
	ParticleSystem.Particle[] PRST;

	void Start () {
		Particles.enableEmission=false;
	}

	void Update () {
		if (Particles.particleCount>0) {
			PRST=new ParticleSystem.Particle[Particles.particleCount];
			Particles.GetParticles(PRST);

			for (int i_particle=0; i_particle<PRST.Length; i_particle++) {
				foreach (Transform C in GameState.POOL.plane_shot_root) {
					if (C.gameObject.active) {
					if (PRST[i_particle].position.x>C.position.x) {
					
					if (PRST[i_particle].position.x-0.45f<C.position.x  & Mathf.Abs( PRST[i_particle].position.z-C.position.z)<1) {
						
									GameState.POOL.add_hit_coin(C.position);
									C.gameObject.active=false;
									GameState.Audio.play_volume_speed(GameState.Audio.PLANE.bomb_hit,0.5f,1.5f+Random.Range(0,0.1f));
									
							}
				}
			}
				}
				Vector2 D=new Vector2(PRST[i_particle].position.x-0.25f-GameState.Player.HeroBikeT.position.x,PRST[i_particle].position.z-GameState.Player.HeroBikeT.position.z);
				if (D.magnitude<1.1f) {
					if (!GameState.Player.Hero_bike.crashed()) {
							// A life is spent only once god_culldown has run out; while it is
							// running it is clamped into 0.3..1, so 0.1 rises to 0.3 and 2 drops
							// to 1.
							if (GameState.Player.hero_lifes.Count>0 || GameState.Player.Hero_bike.god_culldown>0) {
								if (GameState.Player.Hero_bike.god_culldown<=0) {
									GameState.Player.destroy_life();
									GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position+new Vector3(0.2f,0.5f,0));
								}
								if (GameState.Player.Hero_bike.god_culldown>0) {
									GameState.Player.Hero_bike.god_culldown=Mathf.Clamp(GameState.Player.Hero_bike.god_culldown,0.3f,1);
								}else{
									GameState.Player.Hero_bike.god_culldown=1;
								}
							}else{
								GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
							}
					}
					GameState.POOL.add_bang(PRST[i_particle].position,true,false);
					// Zero lifetime and a move to x=-50 keep this particle out of later checks;
					// the whole array is written back after the loop.
					PRST[i_particle].remainingLifetime=0;
					PRST[i_particle].position=new Vector3(-50,0,0);
					

				}
			}

			Particles.SetParticles(PRST,PRST.Length);
		}else{
			gameObject.active=false;
		}
	}

}
