// Stand-in for the Unity engine: Keyframe and AnimationCurve (Hermite evaluation with the keys'
// tangents, clamped before the first key and after the last).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}

		/// <summary>
		/// Read-only in this stub, whereas Unity's Keyframe lets time, value and both tangents be
		/// set.
		/// </summary>
		public float time { get { return m_Time; } }
		public float value { get { return m_Value; } }
		public float inTangent { get { return m_InTangent; } }
		public float outTangent { get { return m_OutTangent; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time));
			}
		}

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
			{
				return 0f;
			}
			Keyframe first = m_Keys[0];
			Keyframe last = m_Keys[m_Keys.Length - 1];
			if (time <= first.time)
			{
				return first.value;
			}
			if (time >= last.time)
			{
				return last.value;
			}
			int i = 0;
			while (time >= m_Keys[i + 1].time)
			{
				i++;
			}
			Keyframe k0 = m_Keys[i];
			Keyframe k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value
				+ (s3 - 2f * s2 + s) * dt * k0.outTangent
				+ (-2f * s3 + 3f * s2) * k1.value
				+ (s3 - s2) * dt * k1.inTangent;
		}
	}
}
