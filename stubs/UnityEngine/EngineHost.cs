// Stand-in for the Unity engine: EngineHost, the part of the engine that is not Unity API. It loads a
// scene (BeginScene/EndScene), runs the player loop one fixed 1/30 s frame at a time, feeds input and
// resets everything for tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal const double FrameSeconds = 1.0 / 30.0;

		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool building;
		internal static int frameCount;
		internal static double scaledTime;
		internal static double unscaledTime;

		/// Raised each frame after Update and the coroutines, before LateUpdate (tweens advance here).
		public static event Action afterUpdate;

		/// Until EndScene, new objects and components get no Awake or OnEnable.
		public static void BeginScene()
		{
			building = true;
		}

		/// Awake then OnEnable on each component of the active objects, in hierarchy order, like
		/// Unity's scene load. Start comes with the first frame.
		public static void EndScene()
		{
			building = false;
			foreach (MonoBehaviour b in Behaviours())
			{
				Refresh(b);
			}
		}

		/// One frame of 1/30 s: Start, Update, coroutines, afterUpdate, LateUpdate, pending Destroys,
		/// then the one-frame input edges are cleared.
		public static void Frame()
		{
			frameCount++;
			unscaledTime += FrameSeconds;
			scaledTime += FrameSeconds * Time.timeScale;
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.m_Started && b.m_AwakeCalled && Runs(b))
				{
					b.m_Started = true;
					MethodInfo start = MagicMethods.For(b.GetType()).Start;
					if (start != null && typeof(System.Collections.IEnumerator).IsAssignableFrom(start.ReturnType))
					{
						StartAsCoroutine(b, start);
					}
					else
					{
						Call(b, start);
					}
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				MethodInfo update = MagicMethods.For(b.GetType()).Update;
				if (update != null && b.m_Started && Runs(b))
				{
					Call(b, update);
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.Ready)
				{
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.m_Done);
			if (afterUpdate != null)
			{
				foreach (Action handler in afterUpdate.GetInvocationList())
				{
					try
					{
						handler();
					}
					catch (Exception e)
					{
						LogException(e);
					}
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				MethodInfo lateUpdate = MagicMethods.For(b.GetType()).LateUpdate;
				if (lateUpdate != null && b.m_Started && Runs(b))
				{
					Call(b, lateUpdate);
				}
			}
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
			Input.ClearEdges();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameSeconds - 1e-6);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		/// Mouse button 0 and the pointer position, for the next frame.
		public static void SetMouse(bool down, Vector2 position)
		{
			Input.m_MousePosition = position;
			if (!down && Input.m_MouseHeld)
			{
				Input.m_MouseUp = true;
			}
			Input.m_MouseHeld = down;
		}

		public static void PressKey(KeyCode key)
		{
			Input.m_Keys.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			if (Input.m_Keys.Remove(key))
			{
				Input.m_KeysUp.Add(key);
			}
		}

		/// Destroys every object (with OnDisable and OnDestroy), then resets time, input, the screen
		/// size and the Random seed.
		public static void Reset()
		{
			building = false;
			foreach (Transform root in roots.ToArray())
			{
				DestroyNow(root.m_GameObject);
			}
			roots.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			frameCount = 0;
			scaledTime = 0;
			unscaledTime = 0;
			Time.timeScale = 1f;
			Input.Reset();
			Screen.m_Width = 1080;
			Screen.m_Height = 1920;
			Random.InitState(Random.DefaultSeed);
		}

		/// Logs an exception thrown by game code with its stack, leaving out the engine's own
		/// dispatch frames.
		internal static void LogException(Exception e)
		{
			List<string> lines = new List<string>();
			foreach (string line in e.ToString().Split('\n'))
			{
				string l = line.TrimEnd('\r');
				if (l.Contains(" at System.Reflection.") || l.Contains(" at InvokeStub_") || l.Contains(" at UnityEngine.EngineHost.") || l.Contains(" at UnityEngine.Coroutine."))
				{
					continue;
				}
				lines.Add(l);
			}
			Debug.LogError(string.Join("\n", lines));
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.enabled && b.m_GameObject.activeInHierarchy;
		}

		static void StartAsCoroutine(MonoBehaviour b, MethodInfo start)
		{
			try
			{
				b.StartCoroutine((System.Collections.IEnumerator)start.Invoke(b, null));
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		internal static void Call(Object target, MethodInfo method)
		{
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		/// Brings a behaviour's callbacks in line with its state: Awake the first time its object is
		/// active in the hierarchy, OnEnable/OnDisable as it becomes active and enabled or stops
		/// being so, and its coroutines stop when its object goes inactive.
		internal static void Refresh(MonoBehaviour b)
		{
			if (building || b.m_Destroyed)
			{
				return;
			}
			MagicMethods m = MagicMethods.For(b.GetType());
			if (!b.m_AwakeCalled && b.m_GameObject.activeInHierarchy)
			{
				b.m_AwakeCalled = true;
				Call(b, m.Awake);
			}
			if (b.m_Destroyed)
			{
				return;
			}
			bool active = b.m_GameObject.activeInHierarchy;
			bool on = active && b.enabled && b.m_AwakeCalled;
			if (on && !b.m_EnableSent)
			{
				b.m_EnableSent = true;
				Call(b, m.OnEnable);
			}
			else if (!on && b.m_EnableSent)
			{
				b.m_EnableSent = false;
				Call(b, m.OnDisable);
			}
			if (!active)
			{
				b.StopAllCoroutines();
			}
		}

		internal static void RefreshTree(Transform t)
		{
			foreach (GameObject go in Subtree(t))
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour b)
					{
						Refresh(b);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_Destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> gos = Subtree(go.transform);
				List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
				foreach (GameObject g in gos)
				{
					foreach (Component c in g.m_Components)
					{
						if (c is MonoBehaviour b)
						{
							behaviours.Add(b);
						}
					}
				}
				foreach (MonoBehaviour b in behaviours)
				{
					Disable(b);
				}
				foreach (MonoBehaviour b in behaviours)
				{
					if (b.m_AwakeCalled)
					{
						Call(b, MagicMethods.For(b.GetType()).OnDestroy);
					}
				}
				Transform t = go.transform;
				t.SiblingList().Remove(t);
				foreach (GameObject g in gos)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components)
					{
						c.m_Destroyed = true;
						if (c is MonoBehaviour b)
						{
							b.StopAllCoroutines();
						}
					}
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + obj.name + "' instead.");
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour b)
				{
					Disable(b);
					if (b.m_AwakeCalled)
					{
						Call(b, MagicMethods.For(b.GetType()).OnDestroy);
					}
					b.StopAllCoroutines();
				}
				component.m_GameObject.m_Components.Remove(component);
				component.m_Destroyed = true;
			}
			else
			{
				if (obj is ScriptableObject)
				{
					MagicMethods m = MagicMethods.For(obj.GetType());
					Call(obj, m.OnDisable);
					Call(obj, m.OnDestroy);
				}
				obj.m_Destroyed = true;
			}
		}

		static void Disable(MonoBehaviour b)
		{
			if (b.m_EnableSent)
			{
				b.m_EnableSent = false;
				Call(b, MagicMethods.For(b.GetType()).OnDisable);
			}
		}

		/// Every GameObject: roots in order, each depth first with children by sibling index.
		internal static List<GameObject> HierarchyOrder()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Transform root in roots.ToArray())
			{
				Collect(root, list);
			}
			return list;
		}

		internal static List<GameObject> Subtree(Transform t)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(t, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform child in t.m_Children)
			{
				Collect(child, list);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in HierarchyOrder())
			{
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour b)
					{
						list.Add(b);
					}
				}
			}
			return list;
		}
	}
}
