// Stand-in for the Unity engine: the object model (Object with Unity's null semantics, Destroy, Find,
// ScriptableObject).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public partial class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get
			{
				if (this is Component c && !(c.m_GameObject is null))
				{
					return c.m_GameObject.name;
				}
				return m_Name;
			}
			set
			{
				if (this is Component c && !(c.m_GameObject is null))
				{
					c.m_GameObject.name = value;
				}
				else
				{
					m_Name = value;
				}
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return CompareBaseObjects(this, (Object)other);
		}

		/// <summary>
		/// Hashes by reference identity, where Unity returns the instance ID, so the numbers
		/// differ, though one object still always hashes alike.
		/// </summary>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		static bool CompareBaseObjects(Object x, Object y)
		{
			bool xNull = x is null;
			bool yNull = y is null;
			if (xNull && yNull)
			{
				return true;
			}
			if (yNull)
			{
				return x.m_Destroyed;
			}
			if (xNull)
			{
				return y.m_Destroyed;
			}
			return ReferenceEquals(x, y);
		}

		public static void Destroy(Object obj)
		{
			if (obj is null || obj.m_Destroyed || EngineHost.pendingDestroy.Contains(obj))
			{
				return;
			}
			EngineHost.pendingDestroy.Add(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in FindAll(typeof(T), includeInactive, false))
			{
				found.Add((T)o);
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = FindAll(type, false, true);
			return found.Count > 0 ? found[0] : null;
		}

		static List<Object> FindAll(Type type, bool includeInactive, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.HierarchyOrder())
			{
				if (!includeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
				// firstOnly stops after the first GameObject in hierarchy order (roots in order,
				// each depth first) that holds a match, so FindObjectOfType always gives the same
				// object here, while Unity promises no order.
				if (firstOnly && found.Count > 0)
				{
					break;
				}
			}
			return found;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			MagicMethods m = MagicMethods.For(type);
			EngineHost.Call(so, m.Awake);
			EngineHost.Call(so, m.OnEnable);
			return so;
		}
	}
}
