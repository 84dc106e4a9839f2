/*
 * Makes spectators hop while supporters_glad is set. Each frame, Sp acts as vertical speed and
 * loses 50 per second. On landing, the spectator is reset to the ground and has a one-in-five
 * chance per frame of jumping again. OnEnable puts every spectator back on the ground.
 */
using System.Collections.Generic;
using UnityEngine;

public class mt04_tribuna : MonoBehaviour {
	[System.Serializable]
	public class _supporters {
		public Transform Tr;
		public MeshRenderer Mr;
		public float Sp;
	}
	public List <_supporters> supporters;
	public bool supporters_glad;
	void OnEnable() {
		supporters_glad = false;
		foreach (_supporters curr in supporters) {
			curr.Sp = 0f;
			curr.Tr.localPosition = new Vector3(curr.Tr.localPosition.x, 0, 0);
			curr.Mr.material.SetTextureOffset ("_MainTex", new Vector2(0, 0));
		}
	}
	void Update() {
		foreach (_supporters curr in supporters) {
			if (curr.Tr.gameObject.activeSelf) {
				curr.Tr.localPosition += new Vector3(0f, curr.Sp, 0f) * Time.deltaTime;
				curr.Sp -= Time.deltaTime * 50f;
				if (curr.Tr.localPosition.y < 0f) {
					curr.Sp = 0f;
					curr.Tr.localPosition = new Vector3(curr.Tr.localPosition.x, 0, 0);
					// A jump speed of 8 peaks at 8²/(2·50) = 0.64 units and lasts about 0.32 s.
					if (supporters_glad && Random.Range(0, 5) == 0) curr.Sp = 8f;
				}
				if (curr.Tr.localPosition.y > 0) curr.Mr.material.SetTextureOffset ("_MainTex", new Vector2(0.166666f, 0));
				else curr.Mr.material.SetTextureOffset ("_MainTex", new Vector2(0, 0));
			}
		}
	}
}
