// Stand-in for the Unity engine: Transform (hierarchy, sibling order, local and world TRS) and
// RectTransform (anchoredPosition, sizeDelta, rect).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		Self = 1,
	}

	public class Transform : Component
	{
		[SerializeField]
		internal Vector3 m_LocalPosition;
		[SerializeField]
		internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField]
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_Parent; }
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next is null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (ReferenceEquals(p, m_Parent))
			{
				return;
			}
			for (Transform a = p; !(a is null); a = a.m_Parent)
			{
				if (ReferenceEquals(a, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of its own descendant.");
					return;
				}
			}
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			SiblingList().Remove(this);
			m_Parent = p;
			SiblingList().Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = p is null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (wasActive != m_GameObject.activeInHierarchy)
			{
				EngineHost.RefreshTree(this);
			}
		}

		internal List<Transform> SiblingList()
		{
			return m_Parent is null ? EngineHost.roots : m_Parent.m_Children;
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = SiblingList();
			siblings.Remove(this);
			siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			List<Transform> siblings = SiblingList();
			siblings.Remove(this);
			siblings.Add(this);
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value.Normalized(); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		/// <summary>
		/// The relativeTo argument is ignored, so both overloads always turn the object about its
		/// own local axes.
		/// </summary>
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			localRotation = m_LocalRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent is null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_Parent is null ? point : m_Parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1,
		}

		[SerializeField]
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[SerializeField]
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform()
		{
		}

		/// <summary>
		/// No anchors are kept: anchoredPosition is just the local x and y, which matches Unity
		/// only when the anchors meet at the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		/// <summary>
		/// Here sizeDelta is the rect's full size. In Unity that holds only when the anchors meet
		/// at one point; otherwise sizeDelta is the size relative to the anchors.
		/// </summary>
		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
		}

		public Rect rect
		{
			get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
			{
				m_SizeDelta.x = size;
			}
			else
			{
				m_SizeDelta.y = size;
			}
		}
	}
}
