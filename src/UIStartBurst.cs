using UnityEngine;

/// <summary>
/// The star burst behind the main logo: fades in and out with the logo and flashes as it lands.
/// </summary>
public class UIStartBurst : MonoBehaviour
{
	public CanvasGroup burstCanvas;
	public CanvasGroup flashCanvas;

	public void Show(bool state)
	{
		burstCanvas.alphaTo(0.5f, state ? 1f : 0f);
	}

	public void Flash()
	{
		Go.killAllTweensWithTarget(flashCanvas);
		flashCanvas.alpha = 1f;
		flashCanvas.alphaTo(0.5f, 0f);
	}
}
