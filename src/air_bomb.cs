/*
 * Drives an enemy that keeps facing the camera's yaw, bobs its first child and drifts along x.
 * Each frame it compares npc_life.life with the last value it saw; any change adds a push of 1.5
 * along x that eases back toward zero, and life at or below zero spawns two randomly offset
 * explosions and destroys the object.
 */
using UnityEngine;

public class air_bomb : MonoBehaviour {
	GameObject Hero;
	float old_life;
	Vector3 vel;
	float x_vel;
	// Use this for initialization
	void Start () {
		old_life=this.transform.GetComponent<npc_life>().life;
		Hero=GameState.Player.Hero;
	}
	
	// Update is called once per frame
	void Update () {
		
		this.transform.eulerAngles=new Vector3(0,GameState.cam_root.transform.eulerAngles.y,0);

		// Time is scaled to 200 degrees per second and turned into radians by 0.01745, so the
		// child swings between heights 0.3 and 0.7.
		transform.GetChild(0).localPosition=new Vector3(0,-Mathf.Sin(Time.time*200*0.01745f)*0.2f+0.5f,0);


		if (transform.GetComponent<npc_life>().life<=0) {
			kill();
		}
		if (old_life!=transform.GetComponent<npc_life>().life) {
			vel+=new Vector3(1.5f,0,0);
			old_life=transform.GetComponent<npc_life>().life;
		}
		vel=Vector3.Lerp(vel,default(Vector3),Time.deltaTime*2);

		transform.position+=new Vector3(x_vel,0,0)*Time.deltaTime;
		transform.position+=vel*Time.deltaTime;
	}

	void kill () {
		GameState.POOL.add_bang(transform.position+new Vector3(0,0.5f,0)+new Vector3(Random.Range(-1f,1),Random.Range(-1f,1),Random.Range(-1f,1))*0.5f,true,false);
		GameState.POOL.add_bang(transform.position+new Vector3(0,0.5f,0)+new Vector3(Random.Range(-1f,1),Random.Range(-1f,1),Random.Range(-1f,1))*0.5f,true,false);
		Destroy(this.gameObject);
	}
	
}
