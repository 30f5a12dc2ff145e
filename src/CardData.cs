/// <summary>
/// The save's record of one owned card, matched to its Card by uniqueId.
/// </summary>
public class CardData
{
	public int uniqueId;
	public float timeRemaining;
	/// <summary>
	/// Times the card has been put into the loadout; 0 means it has not been used since received.
	/// </summary>
	public int uses;
	/// <summary>
	/// Set when more time arrives for a card already used; cleared when it is next equipped.
	/// </summary>
	public bool updated;
	public float timeUsedAllTime;
	public float timeUsedThisWeek;

	public bool IsNew
	{
		get { return uses == 0; }
	}

	public Card GetCard()
	{
		return CardM.inst.GetCard(uniqueId);
	}
}
