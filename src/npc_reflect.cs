using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Mirrors obj below the ground plane each frame and shows the copy only while it sits under
/// Y_clip; destroys itself once obj is gone.
/// </summary>
public class npc_reflect : MonoBehaviour {
	Transform reflect;

	public Transform obj;
	public Transform scale_source;
	// отражение в текущей зоне.
	levels.zones_types LZT;
	// тип байка. если вдруг начинет старт аэро
	biker BR;
	bike B;

	// смещенние в зависимости от текущей зоны.
	Vector3 offset = new Vector3(0,0.2f,0);
	/// <summary>
	/// Start resets this to 0 through set_zone, so -0.1 is never used.
	/// </summary>
	float Y_clip = -0.1f;
	// заглушка для воздуха
	bool enabled = true;

	// Use this for initialization
	void Start () {
		reflect = transform.GetChild(0);
		set_zone();
		// переопределим материал
		reflect.GetComponent<MeshRenderer>().material = GameState.Levels.reflect_material;
		if (obj && obj.GetComponent<biker>()) {
			BR = obj.GetComponent<biker>();
		}

	}

	void set_zone () {
		enabled = true;
		offset = new Vector3(0,0.2f,0);
		Y_clip = 0f;
		// проверим тип зоны для отражений.
		LZT = GameState.Levels.cur_zone_type;
		if (LZT == levels.zones_types.air) {
			enabled = false;
		}
		if (LZT == levels.zones_types.river) {
			offset = new Vector3(0,0.5f, 0);
		}
	}
	

	void LateUpdate () {
		// Hidden first every frame so it only shows when every check below passes.
		reflect.gameObject.SetActive(false);
		if (obj) {
			float sc = scale_source.lossyScale.x;

			if (BR && !B && BR.bike) {
				B = BR.bike.GetComponent<bike>();
			}
			if (B && B.Ttype == bike._Ttype.air) {
				enabled = false;
			}
			if (LZT != GameState.Levels.cur_zone_type) {
				set_zone();
			}

			// Pinning the root to y=0 makes the negative Y scale below flip the child about the
			// ground line.
			transform.position = new Vector3(obj.position.x,0,0);
			transform.localScale = new Vector3(sc, sc, sc);
			reflect.position = obj.position + offset;
			reflect.eulerAngles = obj.eulerAngles;
			// Scale is set unflipped while the child is placed, then flipped, so the flip is
			// applied around the root at y=0.
			transform.localScale = new Vector3(sc, -sc,sc);
			if (reflect.position.y < Y_clip && enabled) {
				reflect.gameObject.SetActive(true);
			}

			// пробуем подвинуть чтобы не были видны на фронтах.
			reflect.position -= GameState.cam_root_s.wiev_vec * 150f;
		} else {
			// The reflection has no owner left, so it removes itself.
			Destroy(gameObject);
		}
	}


}
