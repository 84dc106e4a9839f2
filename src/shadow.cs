/*
 * Keeps a blob shadow under a source object, placed after every Update and tinted from the current
 * zone theme. LateUpdate casts down from the source to lay the shadow on whatever it hits, parks
 * it far off when the source is high or inactive, and destroys itself once the source is gone.
 */
using UnityEngine;

public class shadow : MonoBehaviour {

	public GameObject source;
	public bool water;
	public float alpha_overlay = 1;
	public bool ignore_set_color;

	void Start () {
		set_color ();
	}

	public void set_color(){
		if (!water && GameState.Levels && !ignore_set_color) {
			Color col = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].shadow_color;
			transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(col.r, col.g, col.b, col.a*alpha_overlay));
		}
	}

	void LateUpdate () {
		if (source) {
			Vector3 square = source.transform.position;
						
			if (square.y < 10) {
				int LayerID = ~((1 << 2) | (1 << 9));

				RaycastHit hit;
				// The ray starts 0.25 above the source and reaches 10 down; a miss lays the shadow
				// flat at y -0.35.
				if (Physics.Raycast(source.transform.position + new Vector3(0, 0.25f, 0), -Vector3.up, out hit, 10, LayerID)) {
					transform.position = hit.point + hit.normal * 0.05f;
					transform.up = hit.normal;
				} else {
					transform.position = new Vector3(source.transform.position.x, -0.35f, source.transform.position.z);
					transform.eulerAngles = new Vector3(0, 90, 0);
				}



				if (source.active == false){
					transform.position = new Vector3 (-100, 0, 0);
				}

				if (!water){
					float distVal = Mathf.Clamp(1+source.transform.position.y*5-transform.position.y, 0, 1);
					transform.localScale = new Vector3(distVal, distVal, distVal);
				}
			} else {
				transform.position = new Vector3(-50, 0, 0);
			}

		} else {
			Destroy(gameObject);
		}
	}
}
