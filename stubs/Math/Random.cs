// Stand-in for Unity's Random: Range over a System.Random; InitState fixes the seed (tests use it).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		// The engine's own randomness (particle spread), apart from the game's draws but fixed by the same seed.
		internal static System.Random engine = new System.Random(1);

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
			engine = new System.Random(seed);
		}

		// A float in [min, max], both ends inclusive (swapped when min > max, as Unity).
		public static float Range(float min, float max)
		{
			float u = rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
			return min + (max - min) * u;
		}

		// An int in [min, max); min when they are equal; in (max, min] when min > max, as Unity.
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
			if (min > max) return (int)(min - (long)(rng.NextDouble() * ((long)min - max)));
			return min;
		}
	}
}
