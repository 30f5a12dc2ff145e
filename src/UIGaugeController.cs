/*
 * Sizes a fill bar to a fraction of its root's width.
 */
using UnityEngine;

public class UIGaugeController : MonoBehaviour
{
	public RectTransform rectRoot;

	public RectTransform rectFill;

	public RectTransform[] rectSegments;

	public float[] percentageSteps;

	private void Start()
	{
	}

	public void SetValue(float val)
	{
		// The value is clamped to at least 0.05 and 4 is subtracted from the root width first, so
		// 0.02 on a 204-wide root gives 10 units.
		rectFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Clamp(val, 0.05f, 1f) * (rectRoot.rect.width - 4f));
		rectFill.gameObject.SetActive(val > 0f);
	}
}
