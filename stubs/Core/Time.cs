// Stand-in for Unity's Time: the host steps the clock a fixed frame at a time; deltaTime is scaled
// by timeScale, the unscaled values are not.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 1f / 3f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float time { get; internal set; }

		/// <summary>Fixed at the start of the frame, as in Unity: a timeScale set during it counts from the next.</summary>
		public static float deltaTime { get; private set; }

		internal static void Advance(float frame)
		{
			deltaTime = System.Math.Min(frame, maximumDeltaTime) * timeScale;
			unscaledDeltaTime = frame;
			unscaledTime += frame;
			time += deltaTime;
		}
	}
}
