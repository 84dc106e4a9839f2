// Instantiate for the stand-in engine: a deep copy of an object and its children, copying the fields
// Unity serializes (public and [SerializeField] fields of scripts, nested [Serializable] classes, arrays
// and lists; every field of the engine's own components) and pointing references into the copied tree
// at the copies. Fields that Unity doesn't serialize keep their initial values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copying runs in two passes: CopyTree first builds the whole copied hierarchy and fills map
	/// from each original object and component to its copy, so that CopyFields can then find,
	/// through CopyValue, the copy of any reference into the tree. Runtime.building stays set
	/// meanwhile, and Runtime.Wake gets the new objects only when no outer build was running.
	/// </summary>
	static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var created = new List<GameObject>();
			bool wasBuilding = Runtime.building;
			Runtime.building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source.transform, null, map, created);
				foreach (Component c in source.GetComponentsDeep())
				{
					CopyFields(c, (Component)map[c], map);
				}
			}
			finally
			{
				Runtime.building = wasBuilding;
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			if (!wasBuilding)
			{
				Runtime.Wake(created);
			}
			return (T)map[original];
		}

		static IEnumerable<Component> GetComponentsDeep(this GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				yield return c;
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				foreach (Component c in child.gameObject.GetComponentsDeep())
				{
					yield return c;
				}
			}
		}

		static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject from = source.gameObject;
			Type[] types = new[] { source.GetType() };
			GameObject to = new GameObject(from.name, types);
			created.Add(to);
			to.tag = from.tag;
			to.layer = from.layer;
			to.activeSelfField = from.activeSelfField;
			map[from] = to;
			foreach (Component c in from.components)
			{
				map[c] = c is Transform ? to.transform : Runtime.Attach(to, c.GetType());
			}
			Transform t = to.transform;
			t.localPositionField = source.localPositionField;
			t.localRotationField = source.localRotationField;
			t.localScaleField = source.localScaleField;
			if (parent != null)
			{
				t.parentField = parent;
				parent.children.Add(t);
			}
			foreach (Transform child in source.children.ToList())
			{
				CopyTree(child, t, map, created);
			}
			return to;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b)
			{
				((Behaviour)to).EnabledField = b.EnabledField;
			}
			CopyObjectFields(from, to, from.GetType(), map);
		}

		static void CopyObjectFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(ValueType) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Serialized(f, t.Assembly == engine))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
			{
				return false;
			}
			if (engineType)
			{
				return true;
			}
			bool marked = f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField");
			return marked && SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			}
			// Unlike Unity, which does not serialize a list or array whose elements are themselves
			// lists or arrays, this accepts such nesting at any depth.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return SerializableType(t.GetGenericArguments()[0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.Assembly == engine && !t.IsInterface || t.IsSerializable && !t.IsAbstract && !t.IsInterface
					&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string)
			{
				return value;
			}
			if (value is Delegate handler)
			{
				return Delegate.Combine(handler.GetInvocationList().Select(d => d.Target is Object target && map.ContainsKey(target)
					? Delegate.CreateDelegate(d.GetType(), map[target], d.Method) : d).ToArray());
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == engine || value is Object && !map.ContainsKey(value))
			{
				return value;
			}
			object done;
			// Unlike Unity, which stores a plain [Serializable] class by value so that two fields
			// holding one instance get separate copies, the map makes them share a single copy
			// here.
			if (!t.IsValueType && map.TryGetValue(value, out done))
			{
				return done;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (value is IDictionary dict)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in dict)
				{
					copy[e.Key] = CopyValue(e.Value, map);
				}
				return copy;
			}
			object clone = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null
				? RuntimeHelpers.GetUninitializedObject(t)
				: Activator.CreateInstance(t);
			if (!t.IsValueType)
			{
				map[value] = clone;
			}
			CopyObjectFields(value, clone, t, map);
			return clone;
		}
	
		/// <summary>
		/// As Unity's scene loading does: a script's serialized fields are never null (strings empty,
		/// arrays and lists empty, nested [Serializable] classes and events made).
		/// </summary>
		internal static void FillSerialized(object target, int depth)
		{
			if (depth > 7)
			{
				return;
			}
			for (Type t = target.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f, false) || typeof(Object).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					object value = f.GetValue(target);
					Type ft = f.FieldType;
					if (value == null)
					{
						value = ft == typeof(string) ? ""
							: ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
							: ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
								? Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
						f.SetValue(target, value);
					}
					if (value is IEnumerable items && !(value is string))
					{
						foreach (object item in items)
						{
							if (item != null && !(item is Object) && !item.GetType().IsValueType && !(item is string))
							{
								FillSerialized(item, depth + 1);
							}
						}
					}
					else if (!ft.IsValueType && ft != typeof(string))
					{
						FillSerialized(value, depth + 1);
					}
				}
			}
		}
	}
}
