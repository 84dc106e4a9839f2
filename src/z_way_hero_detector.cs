using UnityEngine;

public class z_way_hero_detector : MonoBehaviour {
	public bool to_hero=true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Always one unit above the way: at the hero's x with to_hero, else at its own x; without
		// a hero it stays put.
		if (to_hero) {
			if (GameState.Player.Hero){transform.position=quavevan.way_V3_by_X(GameState.Player.Hero.transform.position.x)+new Vector3(0,1,0);}
		}else{
			transform.position=quavevan.way_V3_by_X(transform.position.x)+new Vector3(0,1,0);
		}
	}
}
