using System.Collections;
using UnityEngine;

/// <summary>
/// Shown over the logo after an update. The menu waits while GM.showUpdateMessage is set; closing
/// this panel clears it.
/// </summary>
public class Panel_WhatsNew : UIContainer
{
	public static Panel_WhatsNew inst = null;

	public GameObject _root;
	public CanvasGroup _canvas;
	public LocalizationLabel_Format messageText;

	void Awake()
	{
		inst = this;
		_canvas.SetCanvas(false);
	}

	public void Populate()
	{
		messageText.PopulateText("WHATS_NEW");
		FocusOnThis();
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);
		_root.SetActive(true);
		_canvas.SetCanvas(true, 0.3f);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);
		StartCoroutine(FadeAndClose());
	}

	IEnumerator FadeAndClose()
	{
		_canvas.SetCanvas(false, 0.3f);
		yield return new WaitForSeconds(0.5f);
		if (selected == false) _root.SetActive(false);
	}

	// Buttons
	public void OnClicked_Close()
	{
		ForceGoBack();
		GM.inst.showUpdateMessage = false;
	}
}
