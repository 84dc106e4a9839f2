/*
 * Handles an explosion that raises the audio bang counter on enable (by three for a megabang) and
 * shows a water splash at height -0.25 outside air zones. Unless decor, while timer is still 1 it
 * kills every ene_target-tagged object within 3.75 units and pushes its parent away. The timer
 * then falls by 0.75 per second, deactivating the object about 1.33 seconds after its initial 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class bang : MonoBehaviour {
	internal float timer=1;
	float dmg_range=2.5f;
	public bool decor=false;
	public GameObject waterB;
	public bool megabang;
	internal List<GameObject> excludes=new List<GameObject>();

	// Use this for initialization
	void OnEnable () {
		if (GameState.Audio) {
			if (megabang) {
				GameState.Audio.bang_count+=3;
				
			}else{
				GameState.Audio.bang_count++;
			}
		}
		if (GameState.Levels && GameState.Levels.cur_zone_type!=levels.zones_types.air) {
			waterB.gameObject.active=true;
			waterB.transform.position=new Vector3(this.transform.position.x,-0.25f,this.transform.position.z);
		}else{
			waterB.gameObject.active=false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Damage happens only while timer is still 1, before the first decrement below.
		if (timer<1) {

		}else
		if (!decor) {
			GameObject[] targetings=GameObject.FindGameObjectsWithTag("ene_target");
			foreach (GameObject aa in targetings) {
				Vector3 V=aa.transform.position-this.transform.position;
				if (V.magnitude<dmg_range*1.5f) {
			
					aa.transform.parent.gameObject.GetComponent<npc_life>().life=0;
						
					// Push is the offset from the explosion with its vertical part scaled by 0.25,
					// normalized and doubled to length 2.
					aa.transform.parent.gameObject.GetComponent<npc_life>().death_vel=new Vector3((aa.transform.position.x-this.transform.position.x),(aa.transform.position.y-this.transform.position.y)*0.25f,aa.transform.position.z-this.transform.position.z).normalized*2;
				}
			}
		}
		timer-=Time.deltaTime*0.75f;
		if (timer<0) {
			this.gameObject.active=false;
		}
	}
}
