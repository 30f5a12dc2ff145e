using UnityEngine.UI;

/// <summary>
/// A button that buys something for coins and shows its price.
/// </summary>
public class UIKey_CoinButton : UIKey
{
	public Text costText;

	public void SetCost(int cost)
	{
		costText.text = cost.ToString();
	}
}
