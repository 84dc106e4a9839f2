/*
 * Sets the target frame rate and caps each frame's time step at 0.05 s, then, if a text field is
 * assigned, shows an fps estimate four times a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class set_fps : MonoBehaviour {

	public Text FpsText;

	private float nextUpdate;
	private int frameCount;
	public int fps = 60;
	private float updateRate = 4.0f;

	void Awake () {
		Application.targetFrameRate = fps;
		Time.maximumDeltaTime = 0.05f;
	}

	void Start () {
		nextUpdate = Time.unscaledTime;
	}

	void Update () {
		if (FpsText) {
			frameCount++;
			
			if (Time.unscaledTime > nextUpdate) {
				nextUpdate += 1.0f/updateRate;

				// Frames counted in a 0.25 s window are multiplied by 4: 15 frames shows 60.
				string set = ((int)(frameCount*updateRate)).ToString();

				FpsText.text = "fps "+set;

				if (GameState.MenuUi && GameState.MenuUi.elements.credits [13].transform.GetChild(1).gameObject.active == true){
					GameState.MenuUi.elements.credits[13].transform.GetChild(1).GetComponent<Text>().text = set+"\n<size=15>fps</size>";
				}

				frameCount = 0;
			}
		}
	}
}
