using System.Collections.Generic;

/// <summary>
/// A named group of cards, made by CardM from CardSets.json.
/// </summary>
public class CardSet
{
	public int setId;
	public string cardSetName;
	public string cardSetDescription;
	public List<Card> contents = new List<Card>();

	/// <summary>
	/// True when every card of the set is owned with time left and the set is not already the
	/// whole loadout.
	/// </summary>
	public bool CanEquip()
	{
		SaveData save = GM.inst.currentSaveData;
		bool allEquipped = true;
		for (int i = 0; i < contents.Count; i++)
		{
			CardData data = save.GetCardData(contents[i]);
			if (data == null || data.timeRemaining <= 0f)
			{
				return false;
			}
			if (contents[i].IsInSlot() == -1)
			{
				allEquipped = false;
			}
		}
		return allEquipped == false;
	}

	/// <summary>
	/// The record of a first purchase.
	/// </summary>
	public CardSetData CreateData()
	{
		CardSetData data = new CardSetData();
		data.id = setId;
		data.timesPurchased = 1;
		return data;
	}
}
