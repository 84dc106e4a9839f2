/*
 * Weapon crate: it waits at height 100 until the hero is within 15 units along x, then drops to
 * ground level. Its root descends from 15 at 7.5 per second, about 2 s, while swaying. The
 * parachute then collapses during a short hop, and the crate waits for the hero within 1 unit.
 * Then it spawns the weapon, detaches any old one, equips the new one and destroys itself.
 */
using UnityEngine;

public class weapon_box : MonoBehaviour 
{
public GameObject weapon;
public GameObject root;
public GameObject parasuit;
public GameObject box;

float z;
bool	falling;
float	y = 15;

void LateUpdate()
	{
	if (!falling)
		{
		transform.position		= new Vector3(transform.position.x , 100f , transform.position.z);
		if (GameState.Player.Hero && (GameState.Player.Hero.transform.position.x + 15 > transform.position.x))
			{
			falling				= true;
			transform.position	= new Vector3(transform.position.x , 0f , transform.position.z);
			}
		} else
			{
			if (y > 0)
				{
				y -= Time.deltaTime*7.5f;
				root.transform.localPosition= new Vector3(0,y,0);
				box.transform.localEulerAngles= new Vector3(325,270,Mathf.Sin(Time.time*5)*10);
				} else
			if (z < 1)
				{
				z += Time.deltaTime*2.5f;
				if (z > 1) z = 1;
				// z2 reaches 1 at z = 0.2, so the parachute flattens in the first 0.08 s, while
				// the hop peaks at 0.35 when z is 0.5.
				float z2 = z * 5;
				if (z2 > 1) z2 = 1;
				parasuit.transform.localScale= new Vector3(2.5f * (1-z2), 2.5f * (1-z2*0.75f), 2.5f);
				root.transform.localPosition= new Vector3(0, Mathf.Sin(z*180*Mathf.Deg2Rad) * 0.35f, 0);
				} else if (GameState.Player.Hero)
					{
					Vector3 dist = GameState.Player.Hero.transform.position - transform.position;
					if (dist.magnitude < 1)
						{						
						GameObject new_weapon 											= Instantiate(weapon, transform.position, Quaternion.identity) as GameObject;
						if (GameState.Player.Hero_biker.weapon) GameState.Player.Hero_biker.weapon.transform.parent	= null;
						GameState.Player.Hero_biker.weapon											= new_weapon;
						GameState.Player.Hero_biker.weapon_to_item(GameState.Player.Hero_biker.prt.item_s);
						Destroy(gameObject);
						}
					}
		// The crate only turns to the camera's yaw once falling has started.
		transform.eulerAngles 						= new Vector3(0,GameState.cam_root.transform.eulerAngles.y,0);
		}
	}
}
