using UnityEngine;

/// <summary>
/// The scene camera. The dumb cam mode that SetDumbCam switches belongs to the camera work, which
/// is not in these scripts.
/// </summary>
public class CM : MonoBehaviour
{
	public static CM inst = null;

	public Camera theCamera;

	void Awake()
	{
		inst = this;
	}

	public void SetDumbCam(bool state)
	{
	}
}
