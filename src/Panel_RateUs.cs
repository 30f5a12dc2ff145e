/*
 * Rate-us popup that fades in over 0.25 seconds on focus and fades out when focus is lost. OK
 * calls GM.inst.OnClickedRateUs, and both buttons hide the root at once and go back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Panel_RateUs : UIContainer
{
	public static Panel_RateUs inst = null;

	public GameObject _root;
	public CanvasGroup _canvasGroup;
	
	void Awake() { inst = this; }

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

		_canvasGroup.alpha = 0;
		_root.SetActive(true);
		_canvasGroup.alphaTo(0.25f, 1);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);
		StartCoroutine(WaitAndClose(0.25f));
	}

	IEnumerator WaitAndClose(float time)
	{
		_canvasGroup.alphaTo(time, 0);
		yield return new WaitForSeconds(time);
		// Hiding is skipped if the panel regained focus during the fade.
		if (selected == false) _root.SetActive(false);		
	}

	// Buttons
	public void OnClicked_Ok()		{ GM.inst.OnClickedRateUs(); Close(true); }
	public void OnClicked_Cancel()	{ Close(false); }
	void Close(bool state)
	{
		_root.SetActive(false);
		ForceGoBack();
	}
}
