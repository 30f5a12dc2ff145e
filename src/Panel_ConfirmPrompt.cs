/*
 * DisplayPrompt stores the callback, fills the three localized labels from their keys and takes
 * focus. Gaining focus fades the prompt in over 0.25 s; losing focus fades it out, then
 * deactivates it unless it has been focused again.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A yes/no question. Either button closes the prompt and then answers the callback.
/// </summary>
public class Panel_ConfirmPrompt : UIContainer
{
	public static Panel_ConfirmPrompt inst = null;

	public GameObject _root;
	public CanvasGroup _canvas;
	public LocalizationLabel_Format messageText;
	public LocalizationLabel_Format okText;
	public LocalizationLabel_Format cancelText;

	private Action<bool> answerCallback;

	void Awake()
	{
		inst = this;
		_canvas.SetCanvas(false);
	}

	public void DisplayPrompt(string textKey, string okKey, string cancelKey, Action<bool> callback)
	{
		answerCallback = callback;
		messageText.PopulateText(textKey);
		okText.PopulateText(okKey);
		cancelText.PopulateText(cancelKey);
		FocusOnThis();
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);
		// Reset to transparent first, so the fade always starts from 0 even if a close was still
		// fading.
		_canvas.alpha = 0;
		_root.SetActive(true);
		_canvas.SetCanvas(true, 0.25f);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);
		StartCoroutine(FadeAndClose(0.25f));
	}

	IEnumerator FadeAndClose(float time)
	{
		_canvas.SetCanvas(false, time);
		yield return new WaitForSeconds(time);
		if (selected == false) _root.SetActive(false);
	}

	// Buttons
	public void OnClicked_Ok()		{ Answer(true); }
	public void OnClicked_Cancel()	{ Answer(false); }

	void Answer(bool state)
	{
		// The callback is taken and cleared before going back and called afterwards, so a second
		// click cannot answer twice, and a callback that opens another prompt keeps its new
		// callback.
		Action<bool> callback = answerCallback;
		answerCallback = null;
		ForceGoBack();
		if (callback != null)
		{
			callback(state);
		}
	}
}
