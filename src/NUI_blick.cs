/// <summary>
/// Sweeps a highlight sideways: `timer` loops through 4 seconds and sets x to `timer` × 800 − 250,
/// so x runs from −250 to about 2950. While the grandparent's `NUI_elements` phase is below 1, the
/// sweep is held near its start.
/// </summary>
public class NUI_blick : UnityEngine.MonoBehaviour
{
	public NUI_blick() : base() 
	{
	}
	private float timer = default(float);
	private void Update ()
	{
		var P = ((NUI_elements)(base.transform.parent.parent.GetComponent<NUI_elements>()));
		if (P && P.phase < 1f)
		{
			this.timer = 0.15f;
		}
		this.timer = UnityEngine.Mathf.Repeat(this.timer + UnityEngine.Time.deltaTime, (float)4);
		((UnityEngine.RectTransform)(base.transform.GetComponent<UnityEngine.RectTransform>())).localPosition = new UnityEngine.Vector3((float)((this.timer * 800 - 250)), (float)0, (float)0);
	}
}
