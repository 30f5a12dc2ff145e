/// <summary>
/// The stats the stat screen shows, as handed over by SaveData.GenerateStats.
/// </summary>
public class StatScreen_StatContainer
{
	public StatContainer killReasons;
	public StatContainer killedByDiggers;
	public StatContainer enemiesKilled;
	public StatContainer miscellaneousEvents;
	public StatContainer tilesDrilled;
	public StatContainer tilesExploded;
	public MinMaxAvgIntContainer cashStat;
	public MinMaxAvgIntContainer depthStat;
	public MinMaxAvgFloatContainer timeStat;
}
