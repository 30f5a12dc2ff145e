// Stand-in for the Unity engine: Input (mouse button 0, keys, one-frame edges) and KeyCode. EngineHost
// sets the state between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool m_MouseHeld;
		internal static bool m_MouseDown;
		internal static bool m_MouseUp;
		internal static Vector3 m_MousePosition;
		internal static readonly HashSet<KeyCode> m_Keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> m_KeysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> m_KeysUp = new HashSet<KeyCode>();

		public static bool simulateMouseWithTouches { get; set; } = true;

		public static Vector3 mousePosition
		{
			get { return m_MousePosition; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && m_MouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && m_MouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && m_MouseUp;
		}

		public static bool GetKey(KeyCode key)
		{
			return m_Keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return m_KeysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return m_KeysUp.Contains(key);
		}

		internal static void ClearEdges()
		{
			m_MouseDown = false;
			m_MouseUp = false;
			m_KeysDown.Clear();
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
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333,
		JoystickButton4 = 334,
		JoystickButton5 = 335,
		JoystickButton6 = 336,
		JoystickButton7 = 337,
		JoystickButton8 = 338,
		JoystickButton9 = 339,
	}
}
