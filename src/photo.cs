/*
 * Animates a photo card and its shadow with phase values that count down or up on unscaled time,
 * so they keep moving even at time scale zero. show_photo drops the card in from enlarged and
 * tilted, open_photo zooms it forward over a dimmed background with a share button, close_photo
 * sends it back, and hide_photo shrinks it away. The shadow copies the card's rotation and scale
 * on each animated frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI;

public class photo : MonoBehaviour {

	public Transform photoT;
	public MeshRenderer photoMR;
	public Transform shadowT;

	public bool show;
	public bool opened;
	private float show_phase;
	private float start_phase;
	private float open_phase;
	private float start_size;
	private Vector3 start_pos;
	private Vector3 start_euler;
	private Vector3 fin_euler;
	
	public Image Background;
	public NUI_elements share_btn;

	public void hide_photo(){
		// A visible photo gets the animated shrink; one that is already hidden is switched off at
		// once.
		if (show) {
			show_phase = 1;
			show = false;
		} else {
			show_phase = 0;
			photoT.gameObject.active = false;
			shadowT.gameObject.active = false;
		}
	}

	public void open_photo(){
		if (!opened && show){
			opened = true;
			open_phase = 1;

			share_btn.status = true;
			share_btn.gameObject.active = true;
			GameState.Audio.play_rnd(GameState.Audio.FX.throwing);
		}
	}

	public void close_photo(){
		if (opened) {
			opened = false;
			open_phase = 0;

			share_btn.status = false;
			GameState.Audio.play_rnd(GameState.Audio.FX.throwing);
		}
	}

	public void show_photo(Vector3 pos, float size){
		start_phase = 1;

		opened = false;
		open_phase = 1;
		start_size = size; 
		start_pos = new Vector3(pos.x, pos.y, 20);

		show_phase = 1;
		show = true;
		photoT.gameObject.active = true;
		shadowT.gameObject.active = true;

		start_euler = new Vector3(Random.Range(-25f, 25f), Random.Range(-25f, 25f), Random.Range(-15f, 15f));
		fin_euler = new Vector3(0, 0, Random.Range(-10f, 10f));

		photoT.localEulerAngles = start_euler;
		photoT.localScale = Vector3.zero;
		shadowT.localScale = Vector3.zero;
	}

	void Update () {
		// The dim background is needed only while open or mid-transition; opened false with
		// open_phase 1 is the resting closed state.
		if (!show || (!opened && open_phase == 1)) {
			Background.gameObject.active = false;
		}
	
		if (show) {

			// Tint alpha rises from 0 to 1 over one second after show_photo.
			start_phase = Mathf.Clamp01(start_phase - Time.unscaledDeltaTime);

			photoMR.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1-start_phase));

			if (show_phase > 0){
				// The drop-in lasts 0.25 s: at show_phase 0.5 the scale is start_size + 10 and the
				// card sits 5 units up and right of its rest spot.
				show_phase = Mathf.Clamp01(show_phase - Time.unscaledDeltaTime*4);
				float sizer = start_size + show_phase* 20;
				photoT.localScale = new Vector3(sizer, sizer, sizer);

				photoT.localEulerAngles = Vector3.Lerp(fin_euler, start_euler, show_phase);
				photoT.localPosition = start_pos + new Vector3(10, 10, 0)*show_phase;

				shadowT.localEulerAngles = photoT.localEulerAngles;
				shadowT.localScale = photoT.localScale;
				shadowT.localPosition = start_pos + new Vector3(-3, -3, 20);
			}

			// open_phase falls toward 0 when opened and climbs back to 1 when closed, at 10 per
			// second, so either move takes 0.1 s.
			if ((opened && open_phase > 0) || (!opened && open_phase < 1)){

				if (opened) {
					open_phase = Mathf.Clamp01(open_phase - Time.unscaledDeltaTime*10);
				} else {
					open_phase = Mathf.Clamp01(open_phase + Time.unscaledDeltaTime*10);
				}

				// Size is 350 fully open; halfway gives (350 + start_size) / 2 and a background
				// alpha of 0.25, reaching 0.5 fully open.
				float sizer = Mathf.Lerp(350, start_size, open_phase);
				photoT.localScale = new Vector3(sizer, sizer, sizer);
				
				photoT.localEulerAngles = Vector3.Lerp(Vector3.zero, fin_euler, open_phase);
				photoT.localPosition = Vector3.Lerp(new Vector3(-60, 0, -20), start_pos, open_phase);
				
				shadowT.localEulerAngles = photoT.localEulerAngles;
				shadowT.localScale = photoT.localScale;

				// Depth is pinned at -20 whatever the lerp gave, and the shadow sits 1 to 2 units
				// behind the card.
				photoT.localPosition = new Vector3(photoT.localPosition.x, photoT.localPosition.y, -20);
				shadowT.localPosition = photoT.localPosition + new Vector3(-3, -3, open_phase+1);

				Background.gameObject.active = true;
				Background.color = new Color(0, 0, 0, (1-open_phase)*0.5f);
			}
			
			
			
		}else if (show_phase > 0) {

			show_phase = Mathf.Clamp01(show_phase - Time.unscaledDeltaTime*8);

			// Shrinks from start_size at 8 per second and is switched off once below 0.4 of it,
			// about 0.075 s after hide_photo.
			float sizer = start_size * show_phase;

			photoT.localScale = new Vector3(sizer, sizer, sizer);
			shadowT.localScale = photoT.localScale;

			if (show_phase < 0.4){
				show_phase = 0;
				photoT.gameObject.active = false;
				shadowT.gameObject.active = false;
			}
		}
	}
}
