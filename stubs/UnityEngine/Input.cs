// Stand-in for the Unity engine: Input (mouse button 0, keys, one-frame edges) and KeyCode. EngineHost
// sets the state between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool m_MouseHeld;
		internal static bool m_MouseUp;
		internal static Vector3 m_MousePosition;
		internal static readonly HashSet<KeyCode> m_Keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> m_KeysUp = new HashSet<KeyCode>();

		public static bool simulateMouseWithTouches { get; set; } = true;

		public static Vector3 mousePosition
		{
			get { return m_MousePosition; }
		}

		/// <summary>
		/// Only button 0 is tracked; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && m_MouseHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && m_MouseUp;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return m_KeysUp.Contains(key);
		}

		internal static void ClearEdges()
		{
			m_MouseUp = false;
			m_KeysUp.Clear();
		}

		internal static void Reset()
		{
			ClearEdges();
			m_MouseHeld = false;
			m_MousePosition = Vector3.zero;
			m_Keys.Clear();
			simulateMouseWithTouches = true;
		}
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		DownArrow = 274,
	}
}
