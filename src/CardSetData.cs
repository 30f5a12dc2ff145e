/// <summary>
/// The save's record of a bought card set, matched to its CardSet by id.
/// </summary>
public class CardSetData
{
	public int id;
	public int timesPurchased;
}
