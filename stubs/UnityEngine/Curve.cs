// Stand-in for UnityEngine's AnimationCurve, Keyframe and WrapMode.
using System;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	// cubic Hermite between keys, held at the first/last value outside them
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve() : this(new Keyframe[0]) { }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set { m_Keys = (Keyframe[])value.Clone(); Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0)
				return 0f;
			// Outside the keys the end value is held whatever is wanted, as this curve has no
			// preWrapMode or postWrapMode; Unity's curve loops or ping-pongs when those are set.
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time)
				return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time)
				i++;
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * k0.outTangent * dt
				+ (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}

		// for the loader: [[time, value], ...] with each tangent the slope between the neighbouring keys
		internal static AnimationCurve FromPairs(float[][] pairs)
		{
			int n = pairs.Length;
			Keyframe[] k = new Keyframe[n];
			for (int i = 0; i < n; i++)
			{
				float[] lo = pairs[Math.Max(i - 1, 0)], hi = pairs[Math.Min(i + 1, n - 1)];
				float slope = hi[0] > lo[0] ? (hi[1] - lo[1]) / (hi[0] - lo[0]) : 0f;
				k[i] = new Keyframe(pairs[i][0], pairs[i][1], slope, slope);
			}
			return new AnimationCurve(k);
		}
	}
}
