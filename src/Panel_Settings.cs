/// <summary>
/// A UIContainer whose only job is to publish itself as inst in Awake.
/// </summary>
public class Panel_Settings : UIContainer
{
	public static Panel_Settings inst = null;

	void Awake()
	{
		inst = this;
	}
}
