/*
 * Loops a tap hint. After each enable, phase starts at -0.2 in unscaled time and wraps to 0 after
 * 1.2, so the first cycle has a 0.2 s lead-in. The circle and ring take uniform scales from their
 * curves, and the ring's tint is black with alpha from ringMRAC.
 */
using UnityEngine;

public class NUI_tap_btn : MonoBehaviour 
{
	public Transform circle = null;
	public Transform ring = null;
	public MeshRenderer ringMR;

   public AnimationCurve circleAC;

   public AnimationCurve ringAC;
   public AnimationCurve ringMRAC;

	float phase = 0;
	
	void OnEnable () 
   {
      phase = -0.2f;
   }
   
	// Update is called once per frame
	void Update () 
	{
		phase += Time.unscaledDeltaTime;

      if (phase > 1.2f)
      {
         phase = 0;
      }

		circle.localScale = new Vector3 (circleAC.Evaluate (phase), circleAC.Evaluate (phase), circleAC.Evaluate (phase));
		ring.localScale = new Vector3 (ringAC.Evaluate (phase), ringAC.Evaluate (phase), ringAC.Evaluate (phase));
		

		// Renderer.material gives this renderer its own material instance, so the tint does not
		// reach other objects.
		ringMR.material.SetColor ("_TintColor", new Color (0, 0, 0, ringMRAC.Evaluate (phase)));
	}
}
