/// <summary>
/// A UIContainer whose only job is to publish itself as inst in Awake.
/// </summary>
public class Panel_Shop : UIContainer
{
	public static Panel_Shop inst = null;

	void Awake()
	{
		inst = this;
	}
}
