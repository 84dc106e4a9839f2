// The stand-in engine's player loop: what Unity's player does between the scripts. The host
// registers scenes (built in code), loads the first one and steps the frames; this class runs the
// lifecycle messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationFocus) in the order in which the objects were created.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		/// <summary>
		/// Every frame lasts exactly this long, whatever the wall clock does. In Unity, deltaTime
		/// measures the real time between frames.
		/// </summary>
		public static float FrameTime = 1f / 60f;
		public static string PlayerPrefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";
		public static string PersistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistent";
		public static bool QuitRequested;
		public static string CurrentScene;
		/// <summary>Exceptions thrown by scripts; like Unity's player, the loop logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static string pendingScene;
		internal static bool building;
		static bool focusPending;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>A fresh start of the player, as a new process has it: the clock at zero, time scale 1, no input held.</summary>
		public static void Restart()
		{
			QuitRequested = false;
			Errors.Clear();
			Time.timeScale = 1f;
			Time.time = Time.unscaledTime = 0f;
			Input.mouseDown = Input.mouseDownBefore = false;
			Input.keysDown.Clear();
			Input.acceleration = new Vector3(0f, 0f, 0f);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Unloads every object (OnDisable, OnDestroy), builds the named scene, then wakes it.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToList())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects = new List<GameObject>();
			pendingScene = null;
			CurrentScene = name;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					Cloner.FillSerialized(c, 0);
				}
			}
			Wake(objects.ToList());
			// This is set on every load, so each new scene's scripts get OnApplicationFocus(true)
			// on the first frame after loading. Unity sends that message only when the
			// application's focus changes.
			focusPending = true;
		}

		/// <summary>Runs one frame of FrameTime seconds with the input the host has set.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			Physics.Step();
			List<MonoBehaviour> scripts = LiveScripts();
			foreach (MonoBehaviour mb in scripts)
			{
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			if (focusPending)
			{
				focusPending = false;
				foreach (MonoBehaviour mb in scripts.Where(Runs))
				{
					Call(mb, "OnApplicationFocus", true);
				}
			}
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.started && Runs(mb))
				{
					Call(mb, "Update", null);
				}
			}
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.started && Runs(mb))
				{
					Call(mb, "LateUpdate", null);
				}
			}
			foreach (Component c in Live<Component>().ToList())
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				{
					try
					{
						c.EngineFrame();
					}
					catch (Exception e)
					{
						Report(e, c, "EngineFrame");
					}
				}
			}
			Input.mouseDownBefore = Input.mouseDown;
			Input.keysDown.Clear();
			foreach (Object o in destroyQueue.ToList())
			{
				DestroyNow(o);
			}
			destroyQueue.Clear();
			objects.RemoveAll(go => go.destroyed);
			if (pendingScene != null)
			{
				LoadScene(pendingScene);
			}
		}

		public static void SetMouseButton(bool down)
		{
			Input.mouseDown = down;
		}

		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void SetAcceleration(Vector3 acceleration)
		{
			Input.acceleration = acceleration;
		}

		/// <summary>Every component of type T on live, active objects, in creation order.</summary>
		public static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in LiveObjects())
			{
				foreach (Component c in go.components.ToList())
				{
					if (c is T t && !c.destroyed)
					{
						yield return t;
					}
				}
			}
		}

		internal static List<GameObject> LiveObjects()
		{
			return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToList();
		}

		static List<MonoBehaviour> LiveScripts()
		{
			return Live<MonoBehaviour>().ToList();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			return c;
		}

		internal static void Added(Component c)
		{
			if (!building && c is MonoBehaviour mb && c.gameObject.activeInHierarchy)
			{
				Activate(mb);
			}
		}

		/// <summary>Awake and OnEnable for the scripts of the given objects that are active in the hierarchy.</summary>
		internal static void Wake(List<GameObject> created)
		{
			foreach (GameObject go in created)
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					{
						Activate(mb);
					}
				}
			}
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.EnabledField && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				Call(mb, "OnEnable", null);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(go.transform, tree, nowActive);
			foreach (GameObject g in tree)
			{
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (nowActive)
					{
						Activate(mb);
					}
					else if (mb.awoken && mb.EnabledField)
					{
						Call(mb, "OnDisable", null);
					}
				}
			}
		}

		static void Collect(Transform t, List<GameObject> into, bool onlyActiveSelf)
		{
			if (onlyActiveSelf && !t.gameObject.activeSelf)
			{
				return;
			}
			into.Add(t.gameObject);
			foreach (Transform child in t.children.ToList())
			{
				Collect(child, into, onlyActiveSelf);
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (building || !(b is MonoBehaviour mb))
			{
				return;
			}
			if (enabled)
			{
				Activate(mb);
			}
			else if (mb.awoken)
			{
				Call(mb, "OnDisable", null);
			}
		}

		internal static void QueueDestroy(Object o)
		{
			if (!destroyQueue.Contains(o))
			{
				destroyQueue.Add(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			// A Transform passed here matches no branch and is left as it is. Unity refuses to
			// destroy a Transform component and logs an error.
			if (o is GameObject go)
			{
				bool wasActive = go.activeInHierarchy;
				List<GameObject> tree = new List<GameObject>();
				Collect(go.transform, tree, false);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToList())
					{
						DestroyComponent(c, wasActive && g.activeInHierarchy);
					}
				}
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
					go.transform.parentField = null;
				}
			}
			else if (o is Component c && !(c is Transform))
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else if (!(o is Component))
			{
				o.destroyed = true;
			}
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.EnabledField)
				{
					Call(mb, "OnDisable", null);
				}
				Call(mb, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		/// <summary>Calls the named message on every script of the object that runs.</summary>
		internal static void SendMessage(GameObject go, string method, object arg)
		{
			// A message that no script on the object defines is dropped without a word. Unity's
			// SendMessage, with its default RequireReceiver option, logs an error instead.
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (Runs(mb))
				{
					Call(mb, method, arg);
				}
			}
		}

		static void Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m;
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, name), out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[(type, name)] = m;
			}
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, mb, name);
			}
		}

		static void Report(Exception e, Component where, string method)
		{
			Errors.Add(e);
			Console.Error.WriteLine("exception in " + where.GetType().Name + "." + method + " on " + where.name + ": " + e);
		}
	}
}
