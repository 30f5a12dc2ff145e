/*
 * Shows the recorder's capture, widened to keep its aspect at a height of 320. Depending on the
 * save's share mode, it shows a still screenshot or loops the recorded snapshots at about 30
 * frames a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGifPreview : MonoBehaviour
{
	public RawImage _rawImage;

	public RectTransform imageRect;

	public RectTransform backRect;

	private float nextUpdate;

	private int frame;

	public float extraWidth = 170f;

	private void OnEnable()
	{
		// Screenshot mode shows a still image; Gif mode plays the recorded snapshots instead.
		if (GM.inst.currentSaveData.ShareMode == ShareMode.Screenshot)
		{
			_rawImage.texture = LM.inst.recorder.screenshot;
		}
		// A 640 by 480 capture gives 426.67; the back panel only grows and never shrinks below its
		// current width.
		float width = 320f / LM.inst.recorder.height * LM.inst.recorder.width;
		if (imageRect != null)
		{
			imageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		}
		if (backRect != null)
		{
			backRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Max(width + extraWidth, backRect.rect.width));
		}
		frame = 0;
	}

	private void Update()
	{
		if (GM.inst.currentSaveData.ShareMode != ShareMode.Gif || !(Time.unscaledTime > nextUpdate))
		{
			return;
		}
		if (LM.inst.recorder.snapshots.Count > 0)
		{
			// Advances before showing, and wraps to 0 past the last snapshot.
			frame++;
			if (frame >= LM.inst.recorder.snapshots.Count)
			{
				frame = 0;
			}
			_rawImage.texture = LM.inst.recorder.snapshots[frame];
		}
		nextUpdate = Time.unscaledTime + 0.033333335f;
	}

	private void OnDisable()
	{
		_rawImage.texture = null;
	}
}
