/*
 * Runs on each enable while a levels object exists. It places this border just below the top of
 * its parent, scales it and its shadow, and tints it from the current zone's road colour.
 */
using UnityEngine;

public class border_starter : MonoBehaviour {
	public Transform shadow;
	
	void OnEnable() {
		if (GameState.Levels) {
		transform.position = transform.parent.position + new Vector3(0,transform.parent.localScale.y-0.02f,0);
		float ls = transform.parent.localScale.x;
		// Dividing by world scale keeps the added margin steady on screen: lossyScale.x 0.5 gives
		// 1 + 0.015 * 2 = 1.03.
		ls = 1f + 0.015f*(1f/transform.lossyScale.x);
		transform.localScale = new Vector3(ls,ls,1f);
		shadow.localScale = new Vector3(ls*8,ls*8,1f);
		shadow.position = new Vector3 (transform.position.x, 0.05f, transform.position.z);
		GetComponent<MeshRenderer>().material.SetColor("_Color",GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].road.GetColor("_TintColor") *1.15f) ;
		}
	}
}
