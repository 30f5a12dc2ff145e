using UnityEngine;

/// <summary>
/// The in-game tutorial overlay. Menus that cover the game hide it with Cache and bring it back
/// as it was with Restore.
/// </summary>
public class Panel_TutorialInGame : MonoBehaviour
{
	public static Panel_TutorialInGame inst = null;

	public GameObject _root;

	private bool cachedActive;

	void Awake()
	{
		inst = this;
	}

	public void Cache()
	{
		cachedActive = _root.activeSelf;
		_root.SetActive(false);
	}

	public void Restore()
	{
		_root.SetActive(cachedActive);
	}
}
