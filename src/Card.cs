using UnityEngine;

/// <summary>
/// One card's definition, made by CardM from Cards.json. What the player owns of it (time left,
/// uses) lives in a CardData in the save.
/// </summary>
public class Card : ScriptableObject
{
	public int uniqueCardId;
	public string cardName;
	public string cardDescription;
	public string[] cardDescriptionArguments = new string[0];
	public CardFamily cardFamily;
	public CardRarity cardRarity;
	/// <summary>
	/// Seconds of play a newly received copy gives.
	/// </summary>
	public float duration;

	private Sprite icon;

	/// <summary>
	/// Null for a normal card; the uber card gives its sub-cards through it.
	/// </summary>
	public UberCard UberAccessor
	{
		get { return this as UberCard; }
	}

	public Sprite GetSprite()
	{
		if (icon == null)
		{
			icon = new Sprite();
		}
		return icon;
	}

	public CardData CreateData()
	{
		CardData data = new CardData();
		data.uniqueId = uniqueCardId;
		data.timeRemaining = duration;
		return data;
	}

	/// <summary>
	/// The loadout slot holding this card, or -1.
	/// </summary>
	public int IsInSlot()
	{
		return GM.inst.currentSaveData.currentLoadout.IndexOf(uniqueCardId);
	}

	public static string GetFamilyLocalizationKey(CardFamily family)
	{
		return "CARD_FAMILY_" + family.ToString().ToUpperInvariant();
	}
}
