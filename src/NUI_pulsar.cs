/*
 * Scales the object by the puls curve around its Start scale, one cycle every 1/speed seconds of
 * unscaled time, so the pulse keeps running when Time.timeScale is zero.
 */
using UnityEngine;

public class NUI_pulsar : MonoBehaviour 
{
   public float speed;
   public AnimationCurve puls;
   private Vector3 scale;
   private float timer;
   void Start () 
   {
      scale = transform.localScale;
   }
   
   // Update is called once per frame
   void Update () 
   {
      timer = Mathf.Repeat (timer + Time.unscaledDeltaTime * speed, 1);
      transform.localScale = scale*puls.Evaluate (timer);
   }
}
