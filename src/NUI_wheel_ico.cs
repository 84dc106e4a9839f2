/*
 * Swings one or two icons about z by the rot curve. Normally phase loops from 0 to 2 at an eighth
 * per second, a 16 s cycle starting at 0.65, and T1 and T2 turn by the curve times 60. In
 * dead_screen mode phase runs once from 0 to 1 in half a second and only T1 turns, times 120.
 */
using UnityEngine;

public class NUI_wheel_ico : MonoBehaviour {
   public AnimationCurve rot;
   public Transform T1;
   public Transform T2;
   public float phase=0;
   public bool dead_screen=false;

   void OnEnable(){
      if(dead_screen==false){
         phase=0.65f;
      }else{
         phase=0;
      }
   }
   void Update () {
      if(dead_screen==false){
         phase = Mathf.Repeat (phase + Time.unscaledDeltaTime * 0.125f, 2);
         if(T1)  T1.transform.localEulerAngles = new Vector3(0,180, rot.Evaluate (phase) * 60);
         if(T2)  T2.transform.localEulerAngles = new Vector3(0,180, rot.Evaluate (phase) * 60);
      }else{
         phase = Mathf.Clamp01(phase + Time.unscaledDeltaTime *2);
         if(T1)  T1.transform.localEulerAngles = new Vector3(0,180, rot.Evaluate (phase) * 120);
      }
	}
}
