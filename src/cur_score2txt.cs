/*
 * Shows the player's current score in a UI Text, decoding it with quavevan and pulsing the
 * NUI_elements only on frames where the stored value changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class cur_score2txt : MonoBehaviour {

	Text T;
	NUI_elements El;
	int old_score;

	void Start () {
		T = transform.GetComponent<Text> ();
		El = transform.GetComponent<NUI_elements> ();
	}

	void Update () {
		int new_score = GameState.Player.current_score;
		if (old_score != new_score) {
			T.text = quavevan.decod (new_score).ToString ();
			El.press_this ();
		}

		old_score = new_score;
	}
}
