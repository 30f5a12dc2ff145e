// Stand-in for the Unity engine: GameObject, Component and Behaviour (activation, components, lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		Transform m_Transform;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineHost.roots.Add(m_Transform);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed)
				{
					return false;
				}
				Transform parent = m_Transform.m_Parent;
				return parent is null || parent.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy)
			{
				EngineHost.RefreshTree(m_Transform);
			}
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (Transform root in EngineHost.roots)
				{
					if (root.m_GameObject.name != parts[0])
					{
						continue;
					}
					Transform found = parts.Length > 1 ? root.Find(parts[1]) : root;
					if (!(found is null) && found.m_GameObject.activeInHierarchy)
					{
						return found.m_GameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in EngineHost.HierarchyOrder())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A T that is neither a Component nor an interface just yields default here, whereas Unity
		/// throws an ArgumentException for it.
		/// </summary>
		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			foreach (GameObject go in EngineHost.Subtree(m_Transform))
			{
				if (!includeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				T found = go.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in EngineHost.Subtree(m_Transform))
			{
				if (!includeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return m_Transform;
			}
			if (componentType == typeof(RectTransform))
			{
				return ToRectTransform();
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour b)
			{
				EngineHost.Refresh(b);
			}
			return c;
		}

		/// Swaps the plain Transform for a RectTransform in place: same values, parent, children and
		/// sibling index, as a UI object has.
		internal RectTransform ToRectTransform()
		{
			if (m_Transform is RectTransform existing)
			{
				return existing;
			}
			Transform old = m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = this;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			rt.m_Children = old.m_Children;
			foreach (Transform child in rt.m_Children)
			{
				child.m_Parent = rt;
			}
			List<Transform> siblings = old.SiblingList();
			siblings[siblings.IndexOf(old)] = rt;
			old.m_Children = new List<Transform>();
			old.m_Parent = null;
			old.m_Destroyed = true;
			m_Components[0] = rt;
			m_Transform = rt;
			return rt;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (this is MonoBehaviour b)
				{
					EngineHost.Refresh(b);
				}
			}
		}
	}
}
