using System.Collections.Generic;

/// <summary>
/// Cards and coins handed to the player at once, opened by Panel_GiftPackAward.
/// </summary>
public class GiftPack
{
	public GiftPackType type = GiftPackType.Basic;
	public List<Card> cards = new List<Card>();
	public int bonusCoins;
	/// <summary>
	/// Seconds each card gives; -1 keeps each card's own duration.
	/// </summary>
	public float overrideDuration = -1f;
	/// <summary>
	/// The set the cards come from, or null.
	/// </summary>
	public CardSet cardSet;

	/// <summary>
	/// Cards already owned get the new time added to their own (SaveData.AddCardToDeck).
	/// </summary>
	public void ApplyGiftPack(SaveData save, bool timeDoubler)
	{
		for (int i = 0; i < cards.Count; i++)
		{
			CardData data = cards[i].CreateData();
			if (overrideDuration != -1f)
			{
				data.timeRemaining = overrideDuration;
			}
			if (timeDoubler)
			{
				data.timeRemaining *= 2f;
			}
			save.AddCardToDeck(data);
		}
		save.AddCoins(bonusCoins);
	}
}
