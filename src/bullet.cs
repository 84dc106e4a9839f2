/*
 * Short-lived projectile: plane shots move along local right at 25 units per second, and other
 * shots scroll their trail texture; each disables itself once life_timer drops below zero.
 */
using UnityEngine;

public class bullet : MonoBehaviour 
{
public bool		plane;
public float	life_speed		= 10;

public MeshRenderer trail1;

float			life_timer		= 0.75f;

void Start()
	{
	// Non-plane shots randomize their rate between half and double, e.g. 10 becomes 5 to 20.
	if (!plane) life_speed		= Random.Range(life_speed * 0.5f , life_speed * 2.0f);
	}

void OnEnable()
	{
	if (plane && GameState.Audio) GameState.Audio.play_rnd(GameState.Audio.FX.plane_shot);
	// Resetting on each enable gives a reused instance a full lifetime of 0.75 / life_speed
	// seconds.
	life_timer = 0.75f;
	if (!plane) trail1.material.SetTextureOffset("_MainTex" , new Vector2(0, life_timer * 2 - 1.25f));
	}

void Update()
	{
	if (plane)
		transform.Translate(Vector3.right * Time.deltaTime * 25);
		else
		trail1.material.SetTextureOffset("_MainTex" , new Vector2(0, life_timer * 2 - 1.25f));
	life_timer -= Time.deltaTime * life_speed;
	if (life_timer < 0) gameObject.active = false;
	}
}
