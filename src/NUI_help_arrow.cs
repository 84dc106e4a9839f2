/*
 * Shows a spinning, bobbing help arrow over a world position. It grows in when enabled, then
 * shrinks out and deactivates once the player's bike passes it. Its position follows parent when
 * one is set and is shifted by five times the camera's wiev_vec.
 */
using UnityEngine;

public class NUI_help_arrow : MonoBehaviour {
	
public Transform root;
public Transform arrow;
public Transform glow;
public Transform parent;
public Vector3 offset;
public Vector3 pos;
	public bool _on=true;

void OnEnable(){
pos = transform.position;
root.localScale = new Vector3();
_on=true;
}

	void LateUpdate () {

				float pow;
				// The x scale doubles as the visibility level. It eases toward its target and also
				// moves at 2 per second, so it reaches exactly 0 or 1.
				pow = root.localScale.x;
				if (_on){
						pow=Mathf.Lerp(pow, 1,Time.unscaledDeltaTime*5);
						pow = Mathf.Clamp01(pow+Time.unscaledDeltaTime*2);
				}else{
						pow=Mathf.Lerp(pow, 0,Time.unscaledDeltaTime*5);
						pow = Mathf.Clamp01(pow-Time.unscaledDeltaTime*2);
						if (pow==0){
							this.gameObject.active=false;}
				}
				root.localScale = new Vector3(pow,pow,pow);


				arrow.transform.eulerAngles = new Vector3(-90, Mathf.Repeat(Time.unscaledTime*100,360), 0);
				glow.transform.eulerAngles = new Vector3(0, GameState.cam_root_s.transform.eulerAngles.y, 0);


				root.transform.localPosition = new Vector3(0, 2-pow*0.5f+Mathf.Sin(Time.unscaledTime*2)*0.15f, 0);
            if (parent){
                pos = parent.position;
            }
				transform.position = pos+offset+GameState.cam_root_s.wiev_vec*5;

				if (GameState.Player && GameState.Player.HeroBikeT){
						if (GameState.Player.HeroBikeT.position.x+0.75f>pos.x+offset.x){
						_on=false;
						}
				}
	}
}
