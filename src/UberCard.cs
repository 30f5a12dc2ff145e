using UnityEngine;

/// <summary>
/// A card made of several others: it shows each sub-card's family, name and icon.
/// </summary>
public class UberCard : Card
{
	public Card[] subCards;

	public Sprite GetSpriteUber(int index)
	{
		return subCards[index].GetSprite();
	}
}
