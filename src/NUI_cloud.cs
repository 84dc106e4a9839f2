/*
 * Animates a cloud decoration under a `NUI_elements` grandparent. A plain cloud takes a random
 * spot on a ring and a base size that shrinks with its distance from the centre. It pulses once
 * per 0-to-1 cycle of the grandparent's phase plus a slow wobble, and it picks a new spot whenever
 * that phase is exactly 0. An arrow cloud instead narrows as `cloud_ofs` grows and turns to point
 * along `offset_pos`.
 */
using System;
public class NUI_cloud : UnityEngine.MonoBehaviour
{
	public bool arrow = default(bool);
	private float scoffset = default(float);
	private float scl = ((float) 1 );
	public bool offset = true;
	public NUI_cloud() : base() 
	{
	}
	private void Start ()
	{
		unchecked
		{
			this.scoffset = UnityEngine.Random.Range((float)0, (float)1);
			this.rernd();
		}
	}
	private void rernd ()
	{
		unchecked
		{
			if (this.arrow)
			{
				// Arrow clouds keep their placed position, because `offset` is forced off before
				// the random placement is checked.
				this.offset = false;
			}
			if (this.offset)
			{
				{
					var R = new UnityEngine.Vector3(UnityEngine.Random.Range((float)-1, (float)1), UnityEngine.Random.Range((float)-1, (float)1), (float)0);
					// The direction is random in the XY plane, at a distance between 0.25 and 0.5.
					base.transform.localPosition = R.normalized * UnityEngine.Random.Range((float)0.25, (float)0.5);
				}
			}
			// Farther clouds are smaller. At distance 0.5 the base scale is 1.25, and at 0.25 it
			// is 1.375. With `offset` off, the current position is used.
			this.scl = (float)1.5 - base.transform.localPosition.magnitude * 0.5f;
		}
	}
	private void Update ()
	{
		unchecked
		{
			if (!this.arrow)
			{
				var P = ((NUI_elements)(base.transform.parent.parent.GetComponent<NUI_elements>()));
				var Ph = P.phase;
				if (Ph == (int)0)
				{
					this.rernd();
				}
				// Ph × 360 × 0.01745… equals Ph × 2π, so the ±0.35 pulse runs one full sine cycle
				// as the phase goes from 0 to 1. The ±0.05 wobble has a 2-second period, shifted
				// by the random `scoffset`.
				base.transform.localScale = new UnityEngine.Vector3(this.scl, this.scl, this.scl) + new UnityEngine.Vector3((float)0.35, (float)0.35, (float)0.35) * UnityEngine.Mathf.Sin((((float)(Ph * 360 * 0.017453292519943295)))) + new UnityEngine.Vector3(0.05f, 0.05f, 0.05f) * UnityEngine.Mathf.Sin((((float)((((float)(UnityEngine.Time.time * 0.5 + this.scoffset)) * 360 * 0.017453292519943295)))));
			}
			else 
			{
				{
					var P = ((NUI_elements)(base.transform.parent.parent.GetComponent<NUI_elements>()));
					var L = P.cloud_ofs;
					// The X scale stays 1.5 while `cloud_ofs` is at most 1/6, falls linearly after
					// that, and reaches 0 at 0.5.
					base.transform.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Clamp01(1.5f - L * 3f) * 1.5f, 1.5f, (float)1);
					// Atan2 of (x, y) converted to degrees, plus 90, turns the arrow toward
					// `offset_pos`.
					base.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, (((float)((UnityEngine.Mathf.Atan2(P.offset_pos.x, P.offset_pos.y)) * 57.29578f + 90))));
				}
			}
		}
	}
}
