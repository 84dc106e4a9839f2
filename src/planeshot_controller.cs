/*
 * Each frame every live particle is checked against the hero bike on the ground plane, with the
 * particle's x shifted by 0.5. A hit spends invulnerability or a life, or else crashes the bike,
 * spawns hit effects, and kills the particle by zeroing its lifetime and moving it away. The
 * modified array is then written back.
 */
using UnityEngine;

public class planeshot_controller : MonoBehaviour 
{
public ParticleSystem PS;

ParticleSystem.Particle[] PRST;

void Update()
{
	if (PS.particleCount > 0) 
	{
	PRST = new ParticleSystem.Particle[PS.particleCount];
	PS.GetParticles(PRST);
	for(int i=0; i<PRST.Length; i++)
		{		
		Vector2 dist = new Vector2(PRST[i].position.x + 0.5f - GameState.Player.HeroBikeT.position.x , PRST[i].position.z - GameState.Player.HeroBikeT.position.z);

		if (dist.magnitude < 1)
			{
			if (!GameState.Player.Hero_bike.crashed())
				{
				// With cooldown left, no life is lost and the cooldown is clamped to at least 0.3;
				// without it, a life is lost and the cooldown is set to 1.
				if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0)
					{
					if (GameState.Player.Hero_bike.god_culldown <= 0) {GameState.Player.destroy_life(); GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position + new Vector3(0.2f , 0.5f , 0));}
					if (GameState.Player.Hero_bike.god_culldown > 0) GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown , 0.3f , 1) ;
						else GameState.Player.Hero_bike.god_culldown = 1;
					}
				else
					GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
				}
			GameState.POOL.add_hit_coin(PRST[i].position);
			GameState.POOL.add_hit_obstacle(PRST[i].position);
			
			PRST[i].remainingLifetime = 0;
			PRST[i].position = new Vector3(-50,0,0);
			}


		}
	PS.SetParticles(PRST, PRST.Length);
	}
}
}
