// Stand-in for the Unity engine: MonoBehaviour, its magic methods (found by reflection) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_AwakeCalled;
		internal bool m_EnableSent;
		internal bool m_Started;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (m_Destroyed || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			m_Coroutines.Add(c);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
			{
				if (c.m_MethodName == methodName)
				{
					c.Stop();
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
			{
				c.Stop();
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	/// A running coroutine. Steps run its enumerator to the next yield; what it yields decides when the
	/// player loop resumes it (next frame, after some scaled time, or when another coroutine finishes).
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		internal bool m_Done;
		internal int m_ReadyFrame;
		internal double m_ResumeAt;
		internal Coroutine m_WaitingFor;
		readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}

		internal bool Ready
		{
			get
			{
				if (m_Done || !(m_WaitingFor is null) || m_ReadyFrame > EngineHost.frameCount)
				{
					return false;
				}
				return EngineHost.scaledTime + 1e-6 >= m_ResumeAt;
			}
		}

		internal void Step()
		{
			while (!m_Done)
			{
				object current;
				try
				{
					if (!m_Routine.MoveNext())
					{
						Finish();
						return;
					}
					current = m_Routine.Current;
				}
				catch (Exception e)
				{
					EngineHost.LogException(e);
					Finish();
					return;
				}
				if (m_Done)
				{
					return;
				}
				m_ReadyFrame = EngineHost.frameCount + 1;
				m_ResumeAt = 0;
				// Besides null, only WaitForSeconds, Coroutine and IEnumerator are told apart
				// here, and any other yielded value resumes on the next frame; Unity instead holds
				// a yielded AsyncOperation until it completes and WaitForEndOfFrame until the
				// frame ends.
				if (current is WaitForSeconds wait)
				{
					m_ResumeAt = EngineHost.scaledTime + wait.m_Seconds;
				}
				else if (current is Coroutine || current is IEnumerator)
				{
					Coroutine child = current as Coroutine ?? m_Owner.StartCoroutine((IEnumerator)current);
					if (child is null || child.m_Done)
					{
						continue;
					}
					m_WaitingFor = child;
					child.m_Waiters.Add(this);
				}
				return;
			}
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		void Finish()
		{
			Stop();
			foreach (Coroutine waiter in m_Waiters.ToArray())
			{
				if (!waiter.m_Done && ReferenceEquals(waiter.m_WaitingFor, this))
				{
					waiter.m_WaitingFor = null;
					waiter.Step();
				}
			}
			m_Waiters.Clear();
		}
	}

	/// The magic methods of one type, looked up once: public or not, declared on the type or a base.
	internal sealed class MagicMethods
	{
		/// <summary>
		/// Only these seven messages are looked up and sent in this stub, so methods Unity also
		/// sends, such as FixedUpdate, OnApplicationPause and OnGUI, are never called here.
		/// </summary>
		internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;

		static readonly Dictionary<Type, MagicMethods> cache = new Dictionary<Type, MagicMethods>();

		internal static MagicMethods For(Type type)
		{
			if (!cache.TryGetValue(type, out MagicMethods m))
			{
				m = new MagicMethods
				{
					Awake = Find(type, "Awake"),
					OnEnable = Find(type, "OnEnable"),
					Start = Find(type, "Start"),
					Update = Find(type, "Update"),
					LateUpdate = Find(type, "LateUpdate"),
					OnDisable = Find(type, "OnDisable"),
					OnDestroy = Find(type, "OnDestroy"),
				};
				cache[type] = m;
			}
			return m;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					return m;
				}
			}
			return null;
		}
	}
}
