// Stand-in for Unity's UnityEngine.Object: names, Unity's null rules, Destroy at the end of the frame,
// Instantiate as a deep copy, FindObjectsOfType over live objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Only the immediate form exists here; Unity's Destroy also takes an optional delay in
		/// seconds.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Runtime.QueueDestroy(obj);
			}
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Runtime.LiveObjects().Cast<Object>().Concat(Runtime.Live<Component>())
				.Where(o => type.IsInstanceOfType(o)).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}
}
