// Stand-in for UnityEngine's Animator, AnimatorStateInfo, AnimationCurve and Keyframe (headless engine replacement).
// The Animator keeps its parameters and current state; every state lasts one second.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_Time;

		public float normalizedTime { get { return m_Time; } }
		public bool IsName(string name) { return name == m_Name || name != null && name.EndsWith("." + m_Name); }
		public override string ToString() { return "AnimatorStateInfo(" + m_Name + ", " + m_Time + ")"; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		private string m_State = "New State";
		private float m_StateTime, m_Last;
		private float m_Speed = 1f;

		public float speed { get { return m_Speed; } set { Advance(); m_Speed = value; } }

		private void Advance()
		{
			m_StateTime += (Time.time - m_Last) * (enabled ? m_Speed : 0f);
			m_Last = Time.time;
		}

		// As in Unity, replaying the current state without a time keeps it running.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// layer is ignored, one state serving all layers, and any name is accepted; Unity
			// keeps a state per layer and warns on unknown names.
			Advance();
			if (stateName != m_State || !float.IsNegativeInfinity(normalizedTime))
			{
				m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			}
			m_State = stateName;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			return new AnimatorStateInfo { m_Name = m_State, m_Time = m_StateTime };
		}

		/// <summary>
		/// Parameters are only stored; unlike Unity, nothing reads them, so only Play changes the
		/// state.
		/// </summary>
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public void SetTrigger(string name) { m_Params[name] = true; }
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		/// <summary>
		/// keys gives the stored array, not a copy as in Unity.
		/// </summary>
		public Keyframe[] keys { get; set; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}

		// Hermite interpolation between the keys; clamped outside them.
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time <= b.time)
				{
					float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
						+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
