/// <summary>
/// Plain data holding a single string id, with no behaviour of its own.
/// </summary>
public class AchievementData
{
	public string id;
}
