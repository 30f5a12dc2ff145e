using UnityEngine;

/// <summary>
/// The scene camera. The dumb cam is the simple camera mode used while the menu's logo covers the
/// scene.
/// </summary>
public class CM : MonoBehaviour
{
	public static CM inst = null;

	public Camera theCamera;
	public bool dumbCam;

	void Awake()
	{
		inst = this;
	}

	public void SetDumbCam(bool state)
	{
		dumbCam = state;
	}
}
