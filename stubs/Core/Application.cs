// Stand-in for Unity's Application: scene loading by name (scenes are built by the host), URLs and
// quitting printed as lines, and the player's fixed facts.
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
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
