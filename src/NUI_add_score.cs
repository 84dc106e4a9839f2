/*
 * Drives one pooled floating score popup. When enabled, it moves to the screen spot just above the
 * hero's bike and takes a random upward velocity. Each frame it drifts, its velocity decays, its
 * remaining life shrinks and sets its scale through a curve, and it is pushed up past any sibling
 * popup within 30 units below it. When its life runs out, it goes back under the pool parent and
 * is switched off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public class NUI_add_score : UnityEngine.MonoBehaviour
{
	public NUI_add_score() : base() 
	{
	}
	public UnityEngine.RectTransform RT = default(UnityEngine.RectTransform);
	private UnityEngine.Vector3 Veloc = default(UnityEngine.Vector3);
	private float life = default(float);
	private void OnEnable ()
	{
		if (GameState.Player && GameState.Player.HeroBikeT)
		{
			// Projects a point one unit above the bike to the screen. The next call maps that
			// screen point onto the plane of the `addscore` rectangle, and the position changes
			// only if that mapping succeeds.
			var Sp = UnityEngine.RectTransformUtility.WorldToScreenPoint(UnityEngine.Camera.main, GameState.Player.HeroBikeT.position + new UnityEngine.Vector3((float)0, (float)1, (float)0));
			var Wp = default(UnityEngine.Vector3);
			if (UnityEngine.RectTransformUtility.ScreenPointToWorldPointInRectangle(GameState.POOL.addscore, Sp, UnityEngine.Camera.main, out Wp))
			{
				this.RT.position = Wp;
			}
		}
		// Local units per second: sideways between −250 and 250, upward between 300 and 500.
		this.Veloc = new UnityEngine.Vector3(UnityEngine.Random.Range((float)-250, (float)250), UnityEngine.Random.Range((float)300, (float)500), (float)0);
		// Life starts at 1 and loses 1.5 per second (see below), so a popup lasts about 0.67
		// seconds.
		this.life = (float)1;
	}
	private void Update ()
	{
		unchecked
		{
			var T = this.RT;
			T.localPosition = (T.localPosition + this.Veloc * UnityEngine.Time.deltaTime);
			this.Veloc = UnityEngine.Vector3.Lerp(this.Veloc, new UnityEngine.Vector3((float)0, (float)0, (float)0), UnityEngine.Time.deltaTime * 10f);
			this.life -= UnityEngine.Time.deltaTime * (float)1.5;
			if (this.life < (int)0)
			{
				// Moving the popup back under the pool parent before switching it off takes it out
				// of the `addscore` children that live popups check each frame.
				this.RT.parent = GameState.POOL.addscore_pool;
				this.gameObject.active = false;
			}
			this.RT.localScale = new UnityEngine.Vector3((GameState.POOL.addscore_scale).Evaluate(this.life), (GameState.POOL.addscore_scale).Evaluate(this.life), (GameState.POOL.addscore_scale).Evaluate(this.life));
			// Enumerating a Transform visits its direct children, so this checks every other popup
			// that is still showing.
			for (global::System.Collections.IEnumerator Enumerator = GameState.POOL.addscore.GetEnumerator(); Enumerator.MoveNext(); )
			{
				UnityEngine.Transform Tr = ((UnityEngine.Transform)(Enumerator.Current));
				if (Tr != this.RT)
				{
					// If this popup is above another one but less than 30 units above it, it snaps
					// to exactly 30 units above that one, which keeps stacked popups from
					// overlapping.
					if (this.RT.localPosition.y > Tr.localPosition.y && this.RT.localPosition.y - (float)30 < Tr.localPosition.y)
					{
						this.RT.localPosition = new UnityEngine.Vector3(this.RT.localPosition.x, (Tr.localPosition.y + 30), (float)0);
					}
				}
			}
		}
	}
}
