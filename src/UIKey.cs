using UnityEngine;

/// <summary>
/// A menu button, tied to the container it belongs to.
/// </summary>
public class UIKey : MonoBehaviour
{
	public UIContainer container;

	public bool disabled;

	public void SetDisabled(bool state)
	{
		disabled = state;
	}
}
