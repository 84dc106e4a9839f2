// Stand-in for Unity's Screen and Resolution: the current resolution, changed by SetResolution.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		static Resolution current = new Resolution { width = 1920, height = 1080 };

		public static Resolution currentResolution
		{
			get { return current; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			current = new Resolution { width = width, height = height };
		}
	}
}
