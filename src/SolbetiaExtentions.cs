using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tween and canvas helpers. The tweens do not stop earlier tweens on the same target; callers
/// kill those themselves when needed.
/// </summary>
public static class SolbetiaExtentions
{
	public static GoTween alphaTo(this CanvasGroup canvas, float duration, float alpha)
	{
		return Go.to(canvas, duration, new GoTweenConfig().floatProp("alpha", alpha));
	}

	public static GoTween colorTo(this Graphic graphic, float duration, Color color)
	{
		return Go.to(graphic, duration, new GoTweenConfig().colorProp("color", color));
	}

	public static GoTween ColorTo(this Graphic graphic, float duration, Color color)
	{
		return graphic.colorTo(duration, color);
	}

	/// <summary>
	/// Input follows the state at once; the alpha is set, or faded when a duration is given.
	/// </summary>
	public static void SetCanvas(this CanvasGroup canvas, bool state, float duration = 0)
	{
		if (duration > 0)
		{
			canvas.alphaTo(duration, state ? 1f : 0f);
		}
		else
		{
			canvas.alpha = state ? 1f : 0f;
		}
		canvas.interactable = state;
		canvas.blocksRaycasts = state;
	}

	public static void SetCanvasAll(CanvasGroup canvas, bool state)
	{
		foreach (CanvasGroup group in canvas.GetComponentsInChildren<CanvasGroup>(true))
		{
			group.SetCanvas(state);
		}
	}
}
