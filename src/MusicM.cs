using UnityEngine;

/// <summary>
/// Music manager. There is no audio device, so state changes are only logged.
/// </summary>
public class MusicM : MonoBehaviour
{
	public static MusicM inst = null;

	void Awake()
	{
		inst = this;
	}

	public void SwitchState(MusicState state)
	{
		Debug.Log("Music " + state);
	}
}
