/// <summary>
/// A UIContainer whose only job is to publish itself as inst in Awake.
/// </summary>
public class Panel_Digbots : UIContainer
{
	public static Panel_Digbots inst = null;

	void Awake()
	{
		inst = this;
	}
}
