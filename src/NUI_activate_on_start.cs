/*
 * On Awake, switches on each object listed in `GOS` and then removes this component, so it acts
 * once per instance.
 */
using System;
public class NUI_activate_on_start : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] GOS = default(UnityEngine.GameObject[]);
	public NUI_activate_on_start() : base() 
	{
	}
	private void Awake ()
	{
		{
			var Index = 0;
			var Objects = this.GOS;
			while (Index < Objects.Length)
			{
				UnityEngine.GameObject Go = Objects[Index];
				++Index;
				Go.active = true;
			}
		}
		UnityEngine.Object.Destroy(this);
	}
}
