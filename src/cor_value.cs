/*
 * Writes value to a global shader float every frame, so animating value reaches every shader that
 * reads it.
 */
using UnityEngine;

public class cor_value : MonoBehaviour {
	
	public SkinnedMeshRenderer SkinnedRenderer;
	public float value;
	
	void Start () {
		SkinnedRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
	}
	
	void Update () {
		Shader.SetGlobalFloat ("global_x", value);
	}
}
