// Stand-in for Unity's AudioClip and AudioSource: a clip has a length; a source plays by flagging isPlaying until a non-looping clip has run out.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds.
		public float length { get; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;

		[NonSerialized] bool playing;
		// Seconds of the clip played so far.
		[NonSerialized] float position;

		public bool isPlaying
		{
			get { return playing; }
		}

		// Plays the clip from its start; without a clip nothing plays.
		public void Play()
		{
			position = 0f;
			playing = clip != null;
		}

		public void Stop()
		{
			playing = false;
			position = 0f;
		}

		// Sound runs in real time at the source's pitch, whatever the time scale.
		protected internal override void EngineFrame()
		{
			if (!playing) return;
			if (clip == null) { Stop(); return; }
			position += Time.unscaledDeltaTime * Math.Abs(pitch);
			if (position < clip.length) return;
			if (loop) position = clip.length > 0f ? position % clip.length : 0f;
			else Stop();
		}
	}
}
