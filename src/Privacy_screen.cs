/*
 * Gates the game behind a consent prompt: acceptance is saved in player prefs, later launches load
 * the next scene straight from Start, and Update drives one phase value for both fades plus the
 * button's press pop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The consent screen: a white fader clears in, and pressing skip fades it back before loading
/// "logo". Once consent has been given, "logo" loads at once.
/// </summary>
public class privacy_screen : MonoBehaviour {

	private bool skip;
	public Image fader;
	private float phase;
	public Transform btnTR;
	public AudioSource ClickSound;
	public string read_more_link = "";

	void Start () {
		fader.gameObject.active = true;
		if (PlayerPrefs.GetString ("privacy_police") == "accepted") Application.LoadLevel ("logo");
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit ();

		btnTR.localScale = Vector3.Lerp (btnTR.localScale, new Vector3(1, 1, 1), Time.deltaTime*5);

		if (!skip) {
			if (phase < 1) {
				// At 1.5 per second the overlay clears in about 0.67 s; alpha is 1 - phase, so
				// phase 0.5 gives half opacity.
				phase += Time.deltaTime*1.5f;
				fader.color = new Color (1, 1, 1, 1-phase);

				if (phase >= 1){
					fader.gameObject.active = false;
				}
			}

		} else {
			// Fading back starts from wherever the fade-in had reached, so an early skip loads
			// sooner.
			if (phase > 0) {
				phase -= Time.deltaTime*1.5f;
				fader.color = new Color (1, 1, 1, 1-phase);

				if (phase <= 0){
					Application.LoadLevel ("logo");
				}

				fader.gameObject.active = true;
			} 
		}
	}

	public void press_skip(){
		skip = true;
		btnTR.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		ClickSound.Play ();

		// Event names carry the app version as a prefix.
		Analytics.CustomEvent (Application.version + "_privacy_accept");

		PlayerPrefs.SetString ("privacy_police", "accepted");
	}

	public void open_read_more() {
		Application.OpenURL (read_more_link);

		Analytics.CustomEvent (Application.version + "_privacy_read_more");
	}
}
