/*
 * Moves a tutorial finger along one of two curves, chosen by drift, and shows the tap marker while
 * the finger is near its rest height.
 */
using UnityEngine;

public class NUI_journal_special : MonoBehaviour {
		
public bool drift;
public bool old_drift;

Vector3 fingerpos;
public Transform finger;
public GameObject tap;
public AnimationCurve finger_ride;
public AnimationCurve finger_drift;
public NUI_elements _this;
internal float timer;


	void Start () {
				fingerpos = finger.localPosition;
	}

void OnEnable(){
		timer=0;
		old_drift = drift;
}

	void Update () {
				if (old_drift!=drift){
						 old_drift = drift;
						timer = 0;
				}
				float pow;
				if (!drift){
						// The loop advances only once the parent element is over 75 percent shown.
						// The ride loop repeats every 2 s and the drift loop about every 1.67 s.
						if (_this.phase>0.75f){timer = Mathf.Repeat(timer+Time.unscaledDeltaTime*0.5f,1);}
						pow = finger_ride.Evaluate(timer);
				}else{
						if (_this.phase>0.75f){timer = Mathf.Repeat(timer+Time.unscaledDeltaTime*0.6f,1);}
						pow = finger_drift.Evaluate(timer);
				}
				finger.localPosition = fingerpos + new Vector3(0, pow,0)*20;

				if (pow<0.1f){tap.active=true;}else{tap.active=false;}
	}
}
