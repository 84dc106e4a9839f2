// Stand-in for Unity's UnityEvent and UnityAction: a list of parameterless callbacks, called in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			if (listeners == null) listeners = new List<UnityAction>();
			listeners.Add(call);
		}

		public void Invoke()
		{
			if (listeners == null) return;
			foreach (var call in listeners.ToArray()) call();
		}
	}
}
