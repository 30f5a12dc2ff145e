using System.Collections;
using UnityEngine;

/// <summary>
/// A coin that flies to a target, flashes the coin icon of the panel showing it, and goes away.
/// </summary>
public class CoinIcon : MonoBehaviour
{
	/// <summary>
	/// Flight time in seconds for coins launched from now on.
	/// </summary>
	public static float moveDuration = 1f;

	public void Fly(Vector3 target)
	{
		StartCoroutine(FlyTo(target, moveDuration));
	}

	IEnumerator FlyTo(Vector3 target, float duration)
	{
		Go.to(transform, duration, new GoTweenConfig().position(target).setEaseType(GoEaseType.QuadIn));
		yield return new WaitForSeconds(duration);

		if (Panel_GiftPackAward.inst.selected)
		{
			Panel_GiftPackAward.inst.FlashCoinIcon();
		}
		else if (Panel_Missions.inst.selected)
		{
			Panel_Missions.inst.FlashCoinIcon();
		}
		Destroy(gameObject);
	}
}
