// Stand-in for Unity's legacy Animation: clips by name, one playing at a time (CrossFade acts as Play), states advancing with the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		// The clips and the names they were added under (copied by Instantiate).
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();

		// Runtime play state, one per clip, built on first use (not copied by Instantiate).
		[NonSerialized] List<AnimationState> stateList;

		List<AnimationState> states
		{
			get
			{
				if (stateList == null)
				{
					stateList = new List<AnimationState>();
					if (clips == null) clips = new List<AnimationClip>();
					if (clipNames == null) clipNames = new List<string>();
					for (int i = 0; i < clips.Count; i++)
						stateList.Add(new AnimationState { name = clipNames[i], clip = clips[i] });
				}
				return stateList;
			}
		}

		// For host/: adds (or replaces) a clip under a name. The first clip added is the default one that Play() plays.
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			clips.Add(clip);
			clipNames.Add(newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public void RemoveClip(string clipName)
		{
			var s = states;
			for (int i = clipNames.Count - 1; i >= 0; i--)
			{
				if (clipNames[i] != clipName) continue;
				clips.RemoveAt(i);
				clipNames.RemoveAt(i);
				s.RemoveAt(i);
			}
		}

		public AnimationState this[string clipName]
		{
			get
			{
				foreach (var s in states)
					if (s.name == clipName) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (var s in states)
					if (s.playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string clipName)
		{
			var s = this[clipName];
			return s != null && s.playing;
		}

		// Plays the default (first) clip.
		public bool Play()
		{
			var s = states;
			return s.Count > 0 && Play(s[0].name);
		}

		// Stops the other clips and plays this one. A clip already playing goes on where it is;
		// a stopped clip starts from its time, which Stop and the clip's end rewind to 0
		// (or from its end when its speed is negative).
		public bool Play(string animation)
		{
			var target = this[animation];
			if (target == null) return false;
			foreach (var s in states)
			{
				if (s != target && s.playing) StopState(s);
			}
			if (!target.playing)
			{
				target.playing = true;
				if (target.speed < 0f && target.time <= 0f) target.time = target.length;
			}
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (var s in states) StopState(s);
		}

		static void StopState(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		protected internal override void EngineFrame()
		{
			float dt = Time.deltaTime;
			foreach (var s in states)
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (s.loops) continue;
				if ((s.speed > 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f))
					StopState(s);
			}
		}
	}
}
