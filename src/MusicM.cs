using UnityEngine;

/// <summary>
/// Music manager. There is no audio device, so state changes are logged.
/// </summary>
public class MusicM : MonoBehaviour
{
	public static MusicM inst = null;

	public MusicState currentState;

	void Awake()
	{
		inst = this;
	}

	public void SwitchState(MusicState state)
	{
		currentState = state;
		Debug.Log("Music " + state);
	}
}
