/*
 * Waits one Update before loading "main_game_scene", so the splash is drawn for at least one
 * frame.
 */
using UnityEngine;

public class splash_screen : MonoBehaviour {
	public ParticleSystem PS1, PS2;
	public AnimationCurve AC_scale;
	public Transform quad;

	float timer;
	bool _start;
	void Update () {
		if (_start) {
			Application.LoadLevel ("main_game_scene");
		} 
		else {
			_start = true;
		}
	}
}
