// Stand-in for Unity's Shader: a named shader object (Find gives host/ one by name) and global float properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

		Shader()
		{
		}

		// For host/: the shader of that name (made on first request).
		public static Shader Find(string name)
		{
			Shader s;
			if (!byName.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				byName[name] = s;
			}
			return s;
		}

		public static void SetGlobalFloat(string name, float value)
		{
			globalFloats[name] = value;
		}
	}
}
