/*
 * Animates a marker's scale in one of two modes. While off is zero or below, a positive press
 * counts down to zero in half a second and the pressing curve, evaluated on 1 - press, sets the
 * scale. Once off is set positive, it counts up at twice real time, the scale falls linearly as 1
 * - off, and the object is destroyed after off passes 1. Objects with a RectTransform use a 0.25
 * scale factor; others use 35.
 */
using UnityEngine;

public class NUI_miss_point : MonoBehaviour 
{
   /// <summary>
   /// Setting this to 1 replays the press animation; it takes 0.5 s to run out.
   /// </summary>
   public float press = 0;
	public AnimationCurve pressing;
	public float off = 0;

	// Update is called once per frame
	void Update () 
	{
	   if (off <= 0)
      {
         
         if (press > 0)
         {
            press = Mathf.Clamp01 (press - Time.deltaTime * 2);
            float RT = pressing.Evaluate (1 - press);
            if (GetComponent<RectTransform> ())
            {
               GetComponent<RectTransform> ().localScale = new Vector3 (RT, RT, RT) * 0.25f;
            }
            else
            {
               GetComponent<Transform> ().localScale = new Vector3 (RT, RT, RT) * 35;
            }
         }
      }
      else
      {
         off += Time.deltaTime * 2;
         float RT = 1 - off;
         if (off > 1)
         {
            // Destroy is deferred to the end of the frame, so the scale below is still written
            // this frame.
            Destroy (gameObject);
         }
         if (GetComponent<RectTransform> ())
         {
            GetComponent<RectTransform> ().localScale = new Vector3 (RT, RT, RT) * 0.25f;
         }
         else
         {
            GetComponent<Transform> ().localScale = new Vector3 (RT, RT, RT) * 35;
         }
      }
	}
}
