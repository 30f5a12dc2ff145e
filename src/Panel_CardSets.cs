/*
 * A UIContainer panel for the card sets. Gaining focus marks them as opened, shows and fades in
 * the panel, fades the pre-game panel out, builds the list and shows the card slot manager. Losing
 * focus down the stack reverses that, saves the game, and deactivates the root after the fade
 * unless the panel has been focused again. Populate reuses the set views it made before and only
 * adds more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists every card set, top to bottom, each in a UICardSet.
/// </summary>
public class Panel_CardSets : UIContainer
{
	public static Panel_CardSets inst = null;

	public GameObject _root;
	public CanvasGroup _canvas;
	public UICardSet setPrefab;
	/// <summary>
	/// The scrolled list; its top is the top of the visible area.
	/// </summary>
	public RectTransform content;
	/// <summary>
	/// The visible area the list scrolls in.
	/// </summary>
	public RectTransform canvasRect;
	public float spacing = 20f;

	private List<UICardSet> spawnedSets = new List<UICardSet>();

	void Awake()
	{
		inst = this;
		// Starts inactive and fully transparent with no fade.
		_root.SetActive(false);
		Show(false, true);
	}

	void Update()
	{
		if (selected == false)
		{
			return;
		}
		for (int i = 0; i < spawnedSets.Count; i++)
		{
			spawnedSets[i].SetCanvasState(false);
		}
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

		GM.inst.currentSaveData.hasOpenedCardSets = true;
		_root.SetActive(true);
		Show(true);
		Panel_PreGame.inst.Show(false, false, 0.3f);
		Populate();
		UICardSlotManager.inst.Show(true);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);

		if (reason == ContainerFocusReason.FocusMovedDownStack)
		{
			Panel_PreGame.inst.Show(true, true, 0.3f);
			GM.inst.SaveGame(true, false);
			StartCoroutine(FadeAndClose());
		}
	}

	public void Populate()
	{
		SaveData save = GM.inst.currentSaveData;
		List<CardSet> sets = CardM.inst.cardSets;
		// Views are never destroyed: if the number of sets shrinks, the extra views keep their old
		// content and position.
		while (spawnedSets.Count < sets.Count)
		{
			UICardSet view = Instantiate(setPrefab, content);
			// Activated because the template is inactive, so every copy starts out inactive too.
			view.gameObject.SetActive(true);
			spawnedSets.Add(view);
		}

		// Stacks the sets downward: with heights 300 and 250 and spacing 20, the second set sits
		// at -320, and the content is 590 tall, trailing spacing included.
		float y = 0f;
		for (int i = 0; i < sets.Count; i++)
		{
			spawnedSets[i].Populate(sets[i], save.GetSetData(sets[i]));
			spawnedSets[i]._transform.anchoredPosition = new Vector2(0f, -y);
			y += spawnedSets[i]._transform.rect.height + spacing;
		}
		content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y);
	}

	IEnumerator FadeAndClose()
	{
		Show(false);
		yield return new WaitForSeconds(0.5f);
		// Reopening the panel within the half second keeps the root active.
		if (selected == false) _root.SetActive(false);
	}

	public void Show(bool state, bool instant = false)
	{
		_canvas.SetCanvas(state, instant ? 0f : 0.3f);
	}
}
