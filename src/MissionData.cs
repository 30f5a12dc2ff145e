/// <summary>
/// Saved state of one mission type (SaveData.missionData). Level is the current tier, from 1; it
/// passes the tier count once every tier has been collected.
/// </summary>
public class MissionData
{
	public int level = 1;
	public int progress;
}
