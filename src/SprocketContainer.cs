using UnityEngine;

public delegate void Callback();

/// <summary>
/// Base for containers that react to show and hide events; Show and Hide raise them.
/// </summary>
public class SprocketContainer : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	public void Show()
	{
		TriggerShowEvent();
	}

	public void Hide()
	{
		TriggerHideEvent();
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
