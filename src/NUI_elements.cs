/*
 * Animates a UI element in and out: a 0–1 phase rises while status is on or a press is active and
 * falls otherwise, and then drives either the scale or a position offset. MyStart must run before
 * the first Update, because it captures the default scale and position. When phase reaches 0 with
 * status off, the object deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class NUI_elements : MonoBehaviour {

public bool active_btn;
float active_btn_f;

	Vector3 def_scale,def_pos;
public bool status;
public float speed=3;
internal float phase;

public enum _type{scale, offset}
public _type type;

internal float press;
bool MyStartFin;
public float start_offsert;

public bool cloud;
internal float cloud_ofs=1;
public Vector3 offset_pos;
internal Vector3 cloud_center = new Vector3(300,0,0);

	/// <summary>
	/// Snaps phase to 0, so the element hides and deactivates at once instead of animating out.
	/// </summary>
	public void forse_off(){
			status=false;
			phase=0;
			set_phase();
	}

	public void MyStart () {
if (!MyStartFin){MyStartFin=true;

		if (GetComponent<RectTransform>()){
			def_scale = GetComponent<RectTransform>().localScale;
			def_pos = GetComponent<RectTransform>().localPosition;
		}else{
			def_scale = transform.localScale;
			def_pos = transform.localPosition;
		}

		if (!status){phase=0;}
		if (status){phase=1;}
		set_phase();
}

if (cloud){
	type=_type.scale;
	// This runs on every call and points the offset 150 units away from cloud_center through
	// def_pos. For example, def_pos (300,100,0) gives (0,150,0).
	offset_pos = (def_pos-cloud_center).normalized*150;
}

	}

	public void press_this(){
		press=1;
	}

	internal float start_offsert_go=0;
	void Update () {
		press = Mathf.Clamp01(press-Time.unscaledDeltaTime*5);

			Button B = transform.GetComponent<Button>();
			if (B){
				// The button becomes clickable only after phase passes 0.25 while status is on.
				if (status && phase>0.25f){B.enabled=true;}
				if (!status){B.enabled=false;}
			}

if (cloud){
			if (phase==0){cloud_ofs=1;}
	GetComponent<RectTransform>().localPosition = Vector3.LerpUnclamped(def_pos+offset_pos, def_pos, cloud_ofs);
	cloud_ofs = Mathf.Lerp(cloud_ofs,0,Time.unscaledDeltaTime*5);

}

		if (status || press>0){
				start_offsert_go = Mathf.Clamp(start_offsert_go+Time.unscaledDeltaTime, 0,start_offsert);
				// Phase only grows once start_offsert seconds have built up, which delays the
				// entrance. It falls at twice the speed.
				if (start_offsert==start_offsert_go){phase = Mathf.Clamp01(phase + Time.unscaledDeltaTime * speed);}
		}
		if (!status & press<=0){
				start_offsert_go = 0;
				if (start_offsert_go==0){phase = Mathf.Clamp01(phase - Time.unscaledDeltaTime * speed*2);}
		}

		set_phase();
	}

	void set_phase () {
		// Press squash: press decays from 1 to 0 in 0.2 s, which swings the scale by up to 15
		// percent.
		float press_b = 1-Mathf.Sin((press-0.25f)*360*Mathf.Deg2Rad)*0.15f*Mathf.Clamp01(press*1.5f);

		
		float active_btn_em=1f;
		if (active_btn){
						active_btn_f = Mathf.Repeat(active_btn_f+Time.unscaledDeltaTime,5);
						active_btn_em = 1+Mathf.Sin(Mathf.Clamp01(active_btn_f*1.5f)*180*Mathf.Deg2Rad)*0.1f;
		}

		if (type==_type.scale){
		if (status){
			GetComponent<RectTransform>().localScale = new Vector3(def_scale.x*quavevan.Berp02(phase)*press_b*active_btn_em, def_scale.y*quavevan.Berp01(phase)*press_b*active_btn_em,1);
		}else{
			GetComponent<RectTransform>().localScale = new Vector3(def_scale.x*Mathf.Pow(phase,4)*press_b*active_btn_em, def_scale.y*Mathf.Pow(phase,4)*press_b*active_btn_em,1);
		}}

		if (type==_type.offset){
		if (GetComponent<RectTransform>()){
			GetComponent<RectTransform>().localPosition = Vector3.LerpUnclamped(def_pos+offset_pos, def_pos, quavevan.Hermite(0,1, phase));
			}else{
			transform.localPosition = Vector3.LerpUnclamped(def_pos+offset_pos, def_pos, quavevan.Hermite(0,1, phase));
			}}

		if (phase<=0 && !status){this.gameObject.active=false;}
	}
}
