// Stand-in for Unity's AnimationState: the play state of one clip in an Animation (time, speed, length).
namespace UnityEngine
{
	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;

		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
		}

		internal bool loops
		{
			get { return clip != null && clip.wrapMode == WrapMode.Loop; }
		}
	}
}
