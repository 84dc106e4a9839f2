// Stand-in for Unity's Input: the host sets the finger (mouse button 0), the keys pressed this frame
// and the device's acceleration before each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool mouseDown;
		internal static bool mouseDownBefore;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool multiTouchEnabled = true;
		public static Vector3 acceleration { get; internal set; }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown && !mouseDownBefore;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		/// <summary>Unity's key names: "space", "a", "left ctrl", "escape", ...</summary>
		public static bool GetKeyDown(string name)
		{
			string wanted = name.Replace(" ", "").ToLowerInvariant();
			foreach (KeyCode k in keysDown)
			{
				string have = k.ToString().ToLowerInvariant();
				if (have == wanted || have == wanted.Replace("ctrl", "control") || have == "alpha" + wanted)
				{
					return true;
				}
			}
			return false;
		}
	}
}
