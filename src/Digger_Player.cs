using UnityEngine;

/// <summary>
/// The digging character. TM keeps one inactive prefab per skin; the live player is the clone
/// that woke most recently.
/// </summary>
public class Digger_Player : MonoBehaviour
{
	public static Digger_Player PrimaryPlayer = null;

	public PlayerSkin skinType;
	public string skinName;
	public Sprite skinIcon;
	public SkinPreview skinPreview;
	public float shipVersion;

	[HideInInspector]
	public Transform _transform;

	void Awake()
	{
		_transform = transform;
		PrimaryPlayer = this;
	}

	void OnDestroy()
	{
		// A replacement spawned in the same frame has already taken over by the time this runs.
		if (PrimaryPlayer == this)
		{
			PrimaryPlayer = null;
		}
	}
}
