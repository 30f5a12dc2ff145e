/*
 * Language picker panel: on focus it shows itself and disables the button for the active language,
 * and on a pick it switches the language through LocM and refreshes the buttons. Losing focus
 * fades it out and deactivates the root after 0.5 s unless it was selected again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_Language : UIContainer
{
    public static Panel_Language inst = null;

	public GameObject _root;
	public CanvasGroup _mainCanvasGroup;
    public UIKey[] languageButtons;

    void Awake()
    {
		inst = this;
        Show(false, false);
    }

    protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

        SetButton();
		_root.SetActive(true);
		Show(true);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);

		StartCoroutine(FadeAndClose());
	}

	IEnumerator FadeAndClose()
	{
		Show(false, false);
		yield return new WaitForSeconds(0.5f);
		if (selected == false) _root.SetActive(false);
	}

	public void Show(bool state, bool instant = false)
	{
		SolbetiaExtentions.SetCanvasAll(_mainCanvasGroup, state);
	}

    /// <summary>
    /// A button counts as the current language when its GameObject name contains the upper-cased
    /// language enum name.
    /// </summary>
    private void SetButton()
    {
        string current = Language.CurrentLanguage().ToString().ToUpper();
        for(int i = 0; i < languageButtons.Length; i++)
        {
            languageButtons[i].SetDisabled((languageButtons[i].gameObject.name.Contains(current)));
        }
    }

    /// <summary>
    /// Casts the int to the language code enum, for callers that can only pass an int.
    /// </summary>
    public void SetLanguageInt(int code)
    {
        SetLanguage((SprocketLanguageCode)code);
    }

    public void SetLanguage(SprocketLanguageCode code)
    {
        LocM.inst.SwitchLanguage(code);
        SetButton();
    }

}
