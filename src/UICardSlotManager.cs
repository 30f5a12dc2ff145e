using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bar of loadout slots under the menu: it shows the cards of the save's currentLoadout, puts
/// cards in and out of it, and dissolves cards that have run out of time.
/// </summary>
public class UICardSlotManager : MonoBehaviour
{
	public static UICardSlotManager inst = null;

	/// <summary>
	/// Slot i shows currentLoadout[i].
	/// </summary>
	public List<UICardSlot> slots = new List<UICardSlot>();
	public CanvasGroup canvas;
	public RectTransform barRect;
	public Vector2 shownPosition = Vector2.zero;
	public Vector2 hiddenPosition = new Vector2(0f, -400f);

	/// <summary>
	/// True from Dissolve until the depleted cards have left the loadout.
	/// </summary>
	public bool isDiscarding;

	private const float MOVE_SPEED = 0.3f;

	void Awake()
	{
		inst = this;
		canvas.SetCanvas(false);
		Move_Instant(true);
	}

	/// <summary>
	/// Small cards hide their timers and cannot be clicked; empty slots are hidden.
	/// </summary>
	public void PopulateLoadout(bool isSmall)
	{
		SaveData save = GM.inst.currentSaveData;
		for (int i = 0; i < slots.Count; i++)
		{
			Card card = i < save.currentLoadout.Count ? save.GetLoadoutCard(i) : null;
			if (card == null)
			{
				slots[i].SetMainCanvas(false);
				continue;
			}
			slots[i].SetMainCanvas(true);
			slots[i].Populate(card, save.GetLoadoutCardData(i), isSmall);
		}
	}

	/// <summary>
	/// A card in no slot (slotIndex -1) goes into the first free slot if it has time left; a card
	/// in a slot is taken out of it.
	/// </summary>
	public void OnClickedCard(int slotIndex, UICardSlot card)
	{
		SaveData save = GM.inst.currentSaveData;
		if (slotIndex == -1)
		{
			int freeSlot = save.currentLoadout.IndexOf(-1);
			CardData data = save.GetCardData(card.cachedCard);
			if (freeSlot == -1 || data == null || data.timeRemaining <= 0f)
			{
				return;
			}
			save.currentLoadout[freeSlot] = card.cachedCard.uniqueCardId;
			data.uses++;
			data.updated = false;
			SM.inst.PlaySFX(SFXType.UI_EQUIP_CARD);
		}
		else
		{
			save.currentLoadout[slotIndex] = -1;
			SM.inst.PlaySFX(SFXType.UI_UNEQUIP_CARD);
		}

		card.Populate(card.cachedCard, card.cachedData);
		PopulateLoadout(false);
		GM.inst.SaveGame(true, false);
	}

	/// <summary>
	/// The cards are shown big, with their timers, while the card inventory is open.
	/// </summary>
	public void Show(bool state)
	{
		if (state)
		{
			PopulateLoadout(Panel_CardInventory.inst.selected == false);
		}
		Go.killAllTweensWithTarget(canvas);
		canvas.SetCanvas(state, MOVE_SPEED);
		Move(!state, true);
	}

	public void Move(bool offScreen, bool animate)
	{
		Go.killAllTweensWithTarget(barRect);
		Vector2 target = offScreen ? hiddenPosition : shownPosition;
		if (animate)
		{
			Go.to(barRect, MOVE_SPEED, new GoTweenConfig().anchoredPosition(target).setEaseType(GoEaseType.QuadOut));
			if (offScreen == false && barRect.anchoredPosition != target)
			{
				SM.inst.PlaySFX(SFXType.UI_SLIDE_DECK_IN);
			}
		}
		else
		{
			barRect.anchoredPosition = target;
		}
	}

	public void Move_Instant(bool offScreen)
	{
		Move(offScreen, false);
	}

	public void SetCanvasInteraction(bool state)
	{
		canvas.interactable = state;
		canvas.blocksRaycasts = state;
	}

	/// <summary>
	/// Shows each loadout card with no time left dissolving, then empties its slot and saves.
	/// </summary>
	public void Dissolve()
	{
		isDiscarding = true;
		StartCoroutine(Dissolve_Now());
	}

	IEnumerator Dissolve_Now()
	{
		SaveData save = GM.inst.currentSaveData;
		bool wasShown = canvas.alpha > 0f;
		Show(true);
		yield return new WaitForSeconds(MOVE_SPEED);

		for (int i = 0; i < slots.Count && i < save.currentLoadout.Count; i++)
		{
			CardData data = save.GetLoadoutCardData(i);
			if (data == null || data.timeRemaining > 0f)
			{
				continue;
			}
			slots[i].PopulateDissolve(save.GetLoadoutCard(i));
			SM.inst.PlaySFX(SFXType.UI_CARD_DEPLETED_DISSOLVE);
			yield return new WaitForSeconds(0.5f);
			slots[i].SetMainCanvas(false, 0.5f);
			yield return new WaitForSeconds(0.5f);
			save.currentLoadout[i] = -1;
		}

		PopulateLoadout(true);
		GM.inst.SaveGame(true, false);
		if (wasShown == false)
		{
			Show(false);
		}
		isDiscarding = false;
	}
}
