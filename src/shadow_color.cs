/*
 * Tints this object's renderer with the current zone's shadow color and joins the level's list so
 * set_color can be rerun later.
 */
using UnityEngine;

public class shadow_color : MonoBehaviour {

	public float alphacof = 1;

	void Start () {
		GameState.Levels._shadow_color.Add (this);

		set_color ();
	}

	public void set_color(){
		// Multiplying by (1, 1, 1, alphacof) scales only alpha: 0.6 with alphacof 0.5 gives 0.3.
		if (transform.GetComponent<MeshRenderer> ())
			transform.GetComponent<MeshRenderer> ().material.SetColor("_TintColor", GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].shadow_color	*	new Color(1, 1, 1, alphacof));
		
		if (transform.GetComponent<SkinnedMeshRenderer> ())
			transform.GetComponent<SkinnedMeshRenderer> ().material.SetColor("_TintColor", GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].shadow_color	*	new Color(1, 1, 1, alphacof));
	}
}
