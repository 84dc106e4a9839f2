// Stand-in for Unity's Component, Behaviour and MonoBehaviour: what sits on a GameObject, the
// enabled switch with OnEnable/OnDisable, and the per-frame hook the stand-in engine's own parts use.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		internal T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Called once a frame, after LateUpdate, for components on active objects.</summary>
		protected internal virtual void EngineFrame()
		{
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy)
				{
					Runtime.EnabledChanged(this, value);
				}
			}
		}

		internal bool EnabledField
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public static void print(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
