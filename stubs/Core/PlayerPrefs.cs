// Stand-in for Unity's PlayerPrefs: keys kept in a text file (Runtime.PlayerPrefsPath), written on
// every change, so progress survives a restart.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != Runtime.PlayerPrefsPath)
				{
					loadedFrom = Runtime.PlayerPrefsPath;
					values = new Dictionary<string, string>();
					if (File.Exists(loadedFrom))
					{
						foreach (string line in File.ReadAllLines(loadedFrom))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
							}
						}
					}
				}
				return values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// This is private and runs after every Set and DeleteAll call. Unity's PlayerPrefs.Save is
		/// public, and Unity writes to disk only when Save is called or the application quits.
		/// </summary>
		static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values)
			{
				lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(Runtime.PlayerPrefsPath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(Runtime.PlayerPrefsPath, lines);
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
		}

		public static string GetString(string key)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : "";
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
