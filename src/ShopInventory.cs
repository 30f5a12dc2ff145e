/// <summary>
/// Ad timers in minutes: the least time between two views of each kind of ad, and the length of the
/// dig-bot ad period.
/// </summary>
public class ShopInventory
{
	public int timerEGB = 30;
	public int timerMCP = 30;
	public int timerDBLG = 30;
	public int timerRecharge = 30;
	public int timerDigBotAd = 30;
}
