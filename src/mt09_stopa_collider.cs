/*
 * Tests each frame whether a foot hits the hero bike, using one box for a riding bike and a
 * tighter-height box for a kinematic bike with meshes on. A hit costs a life and shoves the bike
 * sideways, or crashes it when no lives or cooldown are left.
 */
using UnityEngine;

public class mt09_stopa_collider : MonoBehaviour
{
    void Update()
    {

		if ((!GameState.Player.Hero_bike.crashed() && Mathf.Abs(transform.position.y + 0.5f - GameState.Player.HeroBikeT.position.y) < 1.75f &
			Mathf.Abs(transform.position.z -  GameState.Player.HeroBikeT.position.z) < 0.6f &
			Mathf.Abs(transform.position.x - 0.2f - GameState.Player.HeroBikeT.position.x) < 0.6f)||(GameState.Player.Hero_bike.MeshsOn&&
				GameState.Player.HeroBikeT.GetComponent<Rigidbody>().isKinematic&
				Mathf.Abs(transform.position.y - GameState.Player.HeroBikeT.position.y) < 0.5f &
			Mathf.Abs(transform.position.z -  GameState.Player.HeroBikeT.position.z) < 0.7f &
			Mathf.Abs(transform.position.x +0.36f - GameState.Player.HeroBikeT.position.x) < 1.8f))
		{
			if(GameState.Player.hero_lifes.Count>0 || GameState.Player.Hero_bike.god_culldown>0)
			{
				// A life is taken only outside the invulnerability cooldown. The cooldown is then
				// set to 1, or clamped into 0.3 to 1 if it is still running.
				if(GameState.Player.Hero_bike.god_culldown<=0)
				{
					GameState.Player.destroy_life();
					GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position+new Vector3(0.2f,0.5f,0f));
				}
				GameState.Player.Hero_bike.god_culldown=GameState.Player.Hero_bike.god_culldown>0?Mathf.Clamp(GameState.Player.Hero_bike.god_culldown,0.3f,1f):1f;
				GameState.Player.Hero_bike.drift_hold=0;
				// Scaling by 10000 turns this into a sign. A bike 0.3 to the foot's positive z
				// gives 1 and a target heading of -45; if the current heading is 10, the 55 degree
				// gap exceeds 45 and speed drops to 45 percent.
				var side = Mathf.Clamp(((GameState.Player.HeroBikeT.position.z - transform.position.z)*10000f),-1,1);
		
				GameState.Player.Hero_bike.drift_hold=0;
				if(Mathf.Abs(GameState.Player.Hero_bike.movement_angle-side*-45f)>45)
				{
					GameState.Player.Hero_bike.cur_movement_speed*=0.45f;
					GameState.Player.Hero_bike.cur_movement_angle=0;
				}
				GameState.Player.Hero_bike.movement_angle=side*-45f;
			}
			else
			{
				GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
			}
		}

    }
}
