/*
 * Draws one card set as a list entry, either in a short locked form or in a taller open form with
 * a slot per card. Populate caches the set and its save data so that Refresh and the click
 * handlers can redraw it or act on it later. Equipping copies the set's card ids into the saved
 * loadout, and restocking spends coins and opens a gift pack. Both then repopulate the card sets
 * panel. SetCanvasState hides the entry while it is scrolled far outside the visible area.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UICardSet : MonoBehaviour {
	private CardSet cachedSet;
	private CardSetData cachedData;

	public CanvasGroup canvas;
	public RectTransform _transform;
	public LocalizationLabel_Format setName;
	public LocalizationLabel_Format setDescription;

	public GameObject hiddenRoot;
	public GameObject displayRoot;

	public UICardSlot[] slots;

	public UIKey equipButton;
	public UIKey_CoinButton restockButton;

	private Vector2 extents;

	public float heightOpen = 315;
	public float heightLocked = 125;

	/// <summary>
	/// A null data means the set is locked. Only the height and the hidden root change then, and no
	/// text, slots or buttons are touched. The open branch indexes set.contents by slot, so the set
	/// must hold at least slots.Length cards.
	/// </summary>
	public void Populate (CardSet set, CardSetData data, bool hideButtons = false) {
		cachedSet = set;
		cachedData = data;

		_transform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, data != null ? heightOpen : heightLocked);

		hiddenRoot.SetActive (data == null);
		displayRoot.SetActive (data != null);

		if (data != null) {
			setName.PopulateText (set.cardSetName);
			setDescription.PopulateText (set.cardSetDescription);

			for (int i = 0; i < slots.Length; i++) {
				// Every preview card starts from a fresh 120-second timer, or 240 with the time
				// doubler. Only uses and the updated flag are carried over from saved data, so the
				// preview never shows the saved remaining time.
				CardData newData = set.contents [i].CreateData ();
				newData.timeRemaining = 2 * 60;
				if (GM.inst.currentSaveData.hasTimeDoubler) {
					newData.timeRemaining *= 2f;
				}
				CardData oldData = GM.inst.currentSaveData.GetCardData (set.contents [i]);
				if (oldData != null) {
					newData.uses = oldData.uses;
					newData.updated = oldData.updated;
				}

				slots [i].Populate (set.contents [i], newData);
			}
			if (hideButtons == true) {
				equipButton.gameObject.SetActive (false);
				restockButton.gameObject.SetActive (false);
			} else {
				// The two buttons are exclusive. Restock appears only when the set cannot be
				// equipped and CanRestock finds a card that has run out.
				bool canequip = cachedSet.CanEquip ();
				equipButton.gameObject.SetActive (canequip);
				restockButton.gameObject.SetActive (!canequip && CanRestock ());

				if (restockButton.gameObject.activeSelf == true) {
					restockButton.SetCost (CardM.inst.FeaturedSetTotalCost);
				}
			}
		}
	}
	public void Refresh () {
		Populate (cachedSet, cachedData, false);
	}

	/// <summary>
	/// Checks the set's cards in order and stops at the first card that decides it. With cards [A,
	/// B, C], if A has no saved data the result is false even when B has run out. If A is missing
	/// nothing and has 0 seconds left, the result is true.
	/// </summary>
	private bool CanRestock () {
		CardData checkCardData = null;
		for (int i = 0; i < cachedSet.contents.Count; i++) {
			checkCardData = GM.inst.currentSaveData.GetCardData (cachedSet.contents [i]);
			if (checkCardData == null) {
				return false;
			} else if (checkCardData.timeRemaining <= 0f) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes the ids by position, so currentLoadout must have at least as many entries as the set
	/// has cards.
	/// </summary>
	public void OnClicked_EquipSet () {
		for (int i = 0; i < cachedSet.contents.Count; i++) {
			GM.inst.currentSaveData.currentLoadout [i] = cachedSet.contents [i].uniqueCardId;
		}
		Panel_CardSets.inst.Populate ();
		UICardSlotManager.inst.PopulateLoadout (true);
	}

	/// <summary>
	/// Converts the entry's top and bottom edges into viewport space by adding the scroll content's
	/// offset. The entry fades out when it is more than 100 units past either end. Only the "below
	/// the view" case is returned.
	/// </summary>
	public bool SetCanvasState (bool forceOff) {
		if (forceOff == true) {
			canvas.alpha = 0f;
			return true;
		}

		float contentY = Panel_CardSets.inst.content.anchoredPosition.y;
		extents = new Vector2 (
			_transform.anchoredPosition.y + contentY,
			_transform.anchoredPosition.y - _transform.rect.height + contentY
		);
		// With a canvas 1000 high, an entry at y = -1200 and content at y = 50, the top edge is
		// -1150, which is below -1100. The entry is hidden and true is returned.
		bool extTop = extents.x < -(Panel_CardSets.inst.canvasRect.rect.height + 100);
		bool extBottom = extents.y > 100;

		canvas.alpha = extTop || extBottom ? 0 : 1;

		return extTop;
	}

	/// <summary>
	/// The analytics event records the cost before the coins are deducted, so both use the same
	/// FeaturedSetTotalCost value.
	/// </summary>
	public void OnClicked_Restock () {
		Analytics.CustomEvent("Spend_Coins", new Dictionary<string, object>
			{
				{ "Type", "Restock Card Set"},
				{ "Amount", CardM.inst.FeaturedSetTotalCost}
            });

		GM.inst.currentSaveData.DeductCoins (CardM.inst.FeaturedSetTotalCost);
		GM.inst.currentSaveData.timesCurrentSetPurchasedToday++;
		CardSetData data = GM.inst.currentSaveData.GetSetData (cachedSet);
		// A repeat purchase only increments the existing record. A first purchase creates a record
		// from today's featured set and adds it to purchasedSets.
		if (data != null) {
			data.timesPurchased++;
		} else {
			data = CardM.inst.todaysSet.CreateData ();
			GM.inst.currentSaveData.purchasedSets.Add (data);
		}

		//Show Restock animation
		GiftPack pack = CardM.inst.GetPackForSet(cachedSet);
		GM.inst.currentSaveData.LogShopEvent(ShopEvent.FeaturedSetLegacy);
		Panel_GiftPackAward.inst.OpenGift(pack, null);

		Panel_CardSets.inst.Populate ();
	}
}
