/*
 * Makes an oil slick from particles with emission off from Start. Each Update gives every bike
 * within 1.5 units of any particle on the ground plane, and below height 1, an instability_timer
 * of 1.5. The object disables itself once no particles remain.
 */
using UnityEngine;
[AddComponentMenu("_RacingPixel/Prefabs/oils")]
public class oils : MonoBehaviour {
	public ParticleSystem PS;
	private ParticleSystem.Particle[] PRST;

	// Use this for initialization
	void Start () {
		PS.enableEmission = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(PS.particleCount > 0) {
			PRST = new ParticleSystem.Particle[PS.particleCount];
			PS.GetParticles(PRST);
			for(int c=0;c<PRST.Length;c++) {
				bike[] AI = FindObjectsOfType(typeof(bike)) as bike[];
				foreach(bike key in AI) {
					Vector2 my_pos = new Vector2(PRST[c].position.x - key.transform.position.x, PRST[c].position.z - key.transform.position.z); 
					if(my_pos.magnitude < 1.5f & key.transform.position.y < 1f) {
						key.instability_timer = 1.5f;
					}
				}
			}
			// The particles are written back unchanged.
			PS.SetParticles(PRST, PRST.Length);
		} else {
			gameObject.active = false;
		}
		
	}
}
