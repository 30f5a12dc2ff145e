using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Keyboard actions for the menus, and whether the pointer is over the UI.
/// </summary>
public class SprocketInputModule : MonoBehaviour
{
	public static SprocketInputModule inst = null;

	/// <summary>
	/// Actions read as not released until Time.unscaledTime reaches this.
	/// </summary>
	public static float realTimeBlocker;

	public bool blockInput;

	public InterfaceBinding interfaceBinding = new InterfaceBinding();

	public class InterfaceBinding
	{
		public KeyAction MoveDown = new KeyAction(KeyCode.DownArrow);
		public KeyAction Confirm = new KeyAction(KeyCode.Return);
		public KeyAction Cancel = new KeyAction(KeyCode.Escape);
	}

	public class KeyAction
	{
		private KeyCode key;

		public KeyAction(KeyCode key)
		{
			this.key = key;
		}

		public bool WasReleased
		{
			get { return Time.unscaledTime >= realTimeBlocker && Input.GetKeyUp(key); }
		}
	}

	void Awake()
	{
		inst = this;
	}

	public bool IsMouseOrTouchOverUI()
	{
		return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
	}
}
