/// <summary>
/// One trail as listed in Resources/Trails.json. TM builds its preview prefab from this entry.
/// </summary>
[System.Serializable]
public class PlayerTrail
{
	public TrailType trailType;
	public string trailNameKey;
	public float shipVersion;

	[TinyJSON.Exclude]
	public TrailPreview preview;
}
