/*
 * When the object's local x leaves zero while idle, that x is recorded and the object is driven
 * along the line between it and the origin. Progress is evaluated on a timer that falls from 1 to
 * 0 in a third of a second, so the curve decides the end point.
 */
using UnityEngine;

public class NUI_miss_point_root : MonoBehaviour 
{
   float timer = 0;
   float startX;
   public AnimationCurve progress;
   
   void Start () 
   {
   }
   
   // Update is called once per frame
   void Update () 
   {
      if (transform.localPosition.x != 0 && timer == 0)
      {
         timer = 1;
         startX = transform.localPosition.x;
      }
      if (timer > 0)
      {
         timer = Mathf.Clamp01 (timer - Time.deltaTime * 3);
         transform.localPosition = Vector3.Lerp (new Vector3 (startX, 0, 0), new Vector3 (0, 0, 0), progress.Evaluate (timer));
      }
   }
}
