// Stand-in for Unity's Application: scene loading by name (scenes are built by the host), URLs and
// quitting printed as lines, and the player's fixed facts.
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English, French, German, Portuguese, Russian, Spanish
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string version = "1.0";
		public static bool isEditor = false;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		// As on a device, the directory exists.
		public static string persistentDataPath
		{
			get
			{
				System.IO.Directory.CreateDirectory(Runtime.PersistentDataPath);
				return Runtime.PersistentDataPath;
			}
		}

		public static void LoadLevel(string name)
		{
			Runtime.pendingScene = name;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open url: " + url);
		}

		public static void Quit()
		{
			Runtime.QuitRequested = true;
		}
	}
}
