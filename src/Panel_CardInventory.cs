using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card collection: a view of every card, with the loadout bar to put them in.
/// </summary>
public class Panel_CardInventory : UIContainer
{
	public static Panel_CardInventory inst = null;

	/// <summary>
	/// Forced is the first visit with cards to slot: the first card clicked goes straight into the
	/// loadout.
	/// </summary>
	public enum ShowCardsStat
	{
		Normal,
		Forced,
	}

	public ShowCardsStat cardState = ShowCardsStat.Normal;

	public GameObject _root;
	public CanvasGroup _canvas;
	public UICardSlot cardPrefab;
	/// <summary>
	/// The parent of the collection's card views.
	/// </summary>
	public Transform cardSlotRoot;
	public GameObject fingerSwipeAnim;

	private List<UICardSlot> spawnedCards = new List<UICardSlot>();
	private UICardSlot currentCard;

	void Awake()
	{
		inst = this;
		_root.SetActive(false);
		Show(false, true);
	}

	public void ShowCards()
	{
		FocusOnThis();
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

		SaveData save = GM.inst.currentSaveData;
		if (save.seenCardLoadoutTutorial == false && save.GetNumberOfEmptyLoadoutSlots() > 0 && save.GetNumberOfValidCardsInCollection() > 0)
		{
			cardState = ShowCardsStat.Forced;
		}
		else
		{
			cardState = ShowCardsStat.Normal;
		}
		fingerSwipeAnim.SetActive(cardState == ShowCardsStat.Forced);

		_root.SetActive(true);
		Show(true);
		Panel_PreGame.inst.Show(false, false, 0.3f);
		PopulateCards();
		UICardSlotManager.inst.Show(true);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);

		if (reason == ContainerFocusReason.FocusMovedDownStack)
		{
			fingerSwipeAnim.SetActive(false);
			cardState = ShowCardsStat.Normal;
			currentCard = null;
			UICardSlotManager.inst.PopulateLoadout(true);
			Panel_PreGame.inst.Show(true, true, 0.3f);
			GM.inst.SaveGame(true, false);
			StartCoroutine(FadeAndClose());
		}
	}

	/// <summary>
	/// One view per card, in the order of Cards.json.
	/// </summary>
	void PopulateCards()
	{
		SaveData save = GM.inst.currentSaveData;
		List<Card> cards = CardM.inst.cards;
		while (spawnedCards.Count < cards.Count)
		{
			UICardSlot view = Instantiate(cardPrefab, cardSlotRoot);
			view.gameObject.SetActive(true);
			spawnedCards.Add(view);
		}
		for (int i = 0; i < cards.Count; i++)
		{
			spawnedCards[i].Populate(cards[i], save.GetCardData(cards[i]));
		}
	}

	/// <summary>
	/// True for the collection's card views; false for others, such as the loadout slots.
	/// </summary>
	public bool IsNotInCollection(UICardSlot slot)
	{
		return spawnedCards.Contains(slot);
	}

	/// <summary>
	/// Keeps one card focused: the one focused before shrinks back.
	/// </summary>
	public void SetCurrentCard(UICardSlot slot)
	{
		if (currentCard != null && currentCard != slot)
		{
			currentCard.SetVisualFocus(false);
		}
		currentCard = slot;
	}

	/// <summary>
	/// The forced pick: a card that can be slotted goes into the loadout and the tutorial ends.
	/// </summary>
	public void ForceAddToLoadout(UICardSlot slot)
	{
		if (slot.cachedCard.IsInSlot() != -1)
		{
			return;
		}
		UICardSlotManager.inst.OnClickedCard(-1, slot);
		// Not slotted when the card is not owned, has no time left or no slot is free.
		if (slot.cachedCard.IsInSlot() == -1)
		{
			return;
		}

		GM.inst.currentSaveData.seenCardLoadoutTutorial = true;
		cardState = ShowCardsStat.Normal;
		fingerSwipeAnim.SetActive(false);
		GM.inst.SaveGame(true, false);
	}

	IEnumerator FadeAndClose()
	{
		Show(false);
		yield return new WaitForSeconds(0.5f);
		if (selected == false) _root.SetActive(false);
	}

	public void Show(bool state, bool instant = false)
	{
		_canvas.SetCanvas(state, instant ? 0f : 0.3f);
	}
}
