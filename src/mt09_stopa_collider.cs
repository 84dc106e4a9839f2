using UnityEngine;

public class mt09_stopa_collider : MonoBehaviour
{
    void Update()
    {

		// Two hit boxes: a lenient one while the bike rides, and a wider one while it is kinematic
		// with meshes shown; the single & evaluates every test.
		if ((!_S.PL.Hero_bike.crashed() && Mathf.Abs(transform.position.y + 0.5f - _S.PL.HeroBikeT.position.y) < 1.75f &
			Mathf.Abs(transform.position.z -  _S.PL.HeroBikeT.position.z) < 0.6f &
			Mathf.Abs(transform.position.x - 0.2f - _S.PL.HeroBikeT.position.x) < 0.6f)||(_S.PL.Hero_bike.MeshsOn&&
				_S.PL.HeroBikeT.GetComponent<Rigidbody>().isKinematic&
				Mathf.Abs(transform.position.y - _S.PL.HeroBikeT.position.y) < 0.5f &
			Mathf.Abs(transform.position.z -  _S.PL.HeroBikeT.position.z) < 0.7f &
			Mathf.Abs(transform.position.x +0.36f - _S.PL.HeroBikeT.position.x) < 1.8f))
		{
			// A spare life or a running cooldown absorbs the hit; otherwise the bike crashes.
			if(_S.PL.hero_lifes.Count>0 || _S.PL.Hero_bike.god_culldown>0)
			{
				if(_S.PL.Hero_bike.god_culldown<=0)
				{
					_S.PL.destroy_life();
					_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position+new Vector3(0.2f,0.5f,0f));
				}
				// A hit during cooldown keeps it between 0.3 and 1 seconds instead of restarting
				// at 1, so repeated hits cannot chain lives away.
				_S.PL.Hero_bike.god_culldown=_S.PL.Hero_bike.god_culldown>0?Mathf.Clamp(_S.PL.Hero_bike.god_culldown,0.3f,1f):1f;
				_S.PL.Hero_bike.drift_hold=0;
				// Scaling by 10000 turns any offset beyond 0.0001 into a full -1 or 1 side.
				var side = Mathf.Clamp(((_S.PL.HeroBikeT.position.z - transform.position.z)*10000f),-1,1);
		
				_S.PL.Hero_bike.drift_hold=0;
				// Only a steer more than 45 degrees away from the push direction costs speed.
				if(Mathf.Abs(_S.PL.Hero_bike.movement_angle-side*-45f)>45)
				{
					_S.PL.Hero_bike.cur_movement_speed*=0.45f;
					_S.PL.Hero_bike.cur_movement_angle=0;
				}
				_S.PL.Hero_bike.movement_angle=side*-45f;
			}
			else
			{
				_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
			}
		}

    }
}
