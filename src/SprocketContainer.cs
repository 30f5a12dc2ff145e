using UnityEngine;

public delegate void Callback();

/// <summary>
/// Base for containers that react to show and hide events.
/// </summary>
public class SprocketContainer : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	protected virtual void TriggerShowEvent()
	{
	}

	protected virtual void TriggerHideEvent()
	{
	}

	public virtual void StopAllListeners()
	{
	}
}
