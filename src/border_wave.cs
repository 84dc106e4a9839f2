/*
 * Animates one strip of shore wave. A phase built from the level's wave speed and this strip's
 * offset drives its depth from the shared wave curve, its alpha over the zone's water colour, and
 * its height scale.
 */
using UnityEngine;

[AddComponentMenu("_RacingPixel/Prefabs/border_wave")]
public class border_wave : MonoBehaviour {

	public float offset;
	public MeshRenderer MR;
	// Use this for initialization
	void Start () {
		MR.material.SetTextureOffset("_MainTex",new Vector2(offset/3f,0f));
	}
	
	// Update is called once per frame
	void Update () {
		float wave_p = Mathf.Repeat(Time.time/GameState.Levels.wave_speed - offset,3f)-2f;
		transform.localPosition = new Vector3(0f, 0.01f,-GameState.Levels.wave_Curve.Evaluate(wave_p));
		// wave_p cycles from -2 to 1. Alpha is 0 up to -1.5 and reaches 1 at 0.5.
		float alf = Mathf.Clamp01((wave_p+1.5f)/2f);
		Color water_tint = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].water_color*1.25f;
		MR.material.SetColor("_TintColor", new Color(water_tint.r, water_tint.g, water_tint.b, alf));

		// _clr is 1 up to wave_p 0.9 and falls to 0 at 1.0, flattening the strip just before the
		// phase wraps back to -2.
		float _clr = 1f - Mathf.Clamp01(wave_p-0.9f)*10f;
		transform.localScale = new Vector3(45f, _clr, 1f);

	}
}
