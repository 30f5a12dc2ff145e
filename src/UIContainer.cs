using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen or popup in the menu focus stack. Only the top of the stack is selected; opening a
/// container pushes it and ForceGoBack pops the top.
/// </summary>
public class UIContainer : MonoBehaviour
{
	private static List<UIContainer> containerStack = new List<UIContainer>();

	public bool selected;

	/// <summary>
	/// Pushes this container; the previous top loses focus before this one gains it. Does nothing
	/// when this container is already the top.
	/// </summary>
	public void FocusOnThis()
	{
		RemoveDestroyed();
		UIContainer previous = containerStack.Count > 0 ? containerStack[containerStack.Count - 1] : null;
		if (previous == this)
		{
			return;
		}

		containerStack.Add(this);

		if (previous != null)
		{
			previous.selected = false;
			previous.OnLostFocus(ContainerFocusReason.FocusMovedUpStack);
		}

		selected = true;
		OnGainedFocus(ContainerFocusReason.FocusMovedUpStack);
	}

	/// <summary>
	/// Pops the top of the stack; it loses focus, then the container below gains it.
	/// </summary>
	public void ForceGoBack()
	{
		RemoveDestroyed();
		if (containerStack.Count == 0)
		{
			return;
		}

		UIContainer top = containerStack[containerStack.Count - 1];
		containerStack.RemoveAt(containerStack.Count - 1);
		top.selected = false;
		top.OnLostFocus(ContainerFocusReason.FocusMovedDownStack);

		if (containerStack.Count > 0)
		{
			UIContainer below = containerStack[containerStack.Count - 1];
			below.selected = true;
			below.OnGainedFocus(ContainerFocusReason.FocusMovedDownStack);
		}
	}

	public bool IsInContainerStack()
	{
		RemoveDestroyed();
		return containerStack.Contains(this);
	}

	/// <summary>
	/// The stack is static, so it outlives the objects of an unloaded scene.
	/// </summary>
	private static void RemoveDestroyed()
	{
		containerStack.RemoveAll(c => c == null);
	}

	protected virtual void OnGainedFocus(ContainerFocusReason reason)
	{
	}

	protected virtual void OnLostFocus(ContainerFocusReason reason)
	{
	}
}
