// Stand-in for Unity's AnimationClip and WrapMode: a named clip with a length in seconds; host/ makes them and adds them to an Animation.
namespace UnityEngine
{
	public enum WrapMode
	{
		Default,
		Loop,
	}

	public class AnimationClip : Object
	{
		// Settable so that host/ can make blank clips of a given length.
		public float length { get; set; } = 1f;
		// Default plays the clip once and stops at its end; Loop keeps it playing.
		public WrapMode wrapMode { get; set; } = WrapMode.Default;
	}
}
