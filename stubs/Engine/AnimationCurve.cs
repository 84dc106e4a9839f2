// Stand-in for Unity's AnimationCurve and Keyframe: keys of (time, value), evaluated linearly between them and clamped outside.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		// Kept sorted by time.
		Keyframe[] m_keys = new Keyframe[0];

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return m_keys == null ? new Keyframe[0] : (Keyframe[])m_keys.Clone(); }
			set
			{
				var k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
				m_keys = k;
			}
		}

		/// <summary>
		/// Interpolates linearly between keys, unlike Unity, which follows the keys' tangents along
		/// a cubic curve.
		/// </summary>
		public float Evaluate(float time)
		{
			var k = m_keys;
			if (k == null || k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			int last = k.Length - 1;
			if (time >= k[last].time) return k[last].value;
			for (int i = 1; i < k.Length; i++)
			{
				if (time > k[i].time) continue;
				float span = k[i].time - k[i - 1].time;
				if (span <= 0f) return k[i].value;
				float t = (time - k[i - 1].time) / span;
				return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
			}
			return k[last].value;
		}
	}
}
