// Stand-in for Unity's GameObject: its components, tag, layer, the active switch with Unity's
// hierarchy rules, and the lookups by name and tag over active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfField = true;
		[NonSerialized] Transform transformField;

		/// <summary>
		/// Any string can be stored here, whereas setting a tag that is not defined in the tag
		/// manager throws a UnityException in Unity.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		/// <summary>Like Unity's: a Transform type among the components (RectTransform) becomes the transform.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transformField = (Transform)Runtime.Attach(this, transformType);
			Runtime.Register(this);
			foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
			{
				AddComponent(t);
			}
		}

		public Transform transform
		{
			get { return transformField; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfField; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformField; t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfField)
					{
						return false;
					}
				}
				return !destroyed;
			}
		}

		/// <summary>Unity's old switch: reads whether the object is active in the hierarchy, sets SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value)
			{
				return;
			}
			bool before = activeInHierarchy;
			activeSelfField = value;
			if (before != activeInHierarchy)
			{
				Runtime.ActiveChanged(this, value);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = Runtime.Attach(this, type);
			Runtime.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found && !c.destroyed)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Runtime.LiveObjects())
			{
				if (go.name != path[path.Length - 1])
				{
					continue;
				}
				Transform t = go.transform;
				bool fits = true;
				for (int i = path.Length - 2; i >= 0 && fits; i--)
				{
					t = t.parent;
					fits = t != null && t.name == path[i];
				}
				if (fits && (!name.StartsWith("/") || t.parent == null))
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag nobody uses just yields an empty array here; Unity throws a UnityException
			// when the tag is not defined.
			return Runtime.LiveObjects().Where(go => go.tag == tag).ToArray();
		}
	}
}
