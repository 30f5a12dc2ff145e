using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layer for flying coin icons. Only for show: the coins themselves are given by the callers.
/// </summary>
public class Panel_TextPopup : MonoBehaviour
{
	public static Panel_TextPopup inst = null;

	public CoinIcon coinPrefab;

	private List<CoinIcon> flyingCoins = new List<CoinIcon>();

	void Awake()
	{
		inst = this;
	}

	/// <summary>
	/// Launches amount coins from worldPos to the coin icon of the gift panel when it is selected,
	/// otherwise of the missions panel. With accum the coins join those still flying; without,
	/// those are removed first.
	/// </summary>
	public void SpamCoinsBig(int amount, Vector3 worldPos, bool accum)
	{
		flyingCoins.RemoveAll(c => c == null);
		if (!accum)
		{
			foreach (CoinIcon coin in flyingCoins)
			{
				Destroy(coin.gameObject);
			}
			flyingCoins.Clear();
		}

		Vector3 target = Panel_GiftPackAward.inst.selected ? Panel_GiftPackAward.inst.coinFlashIcon.position : Panel_Missions.inst.coinFlashIcon.position;
		for (int i = 0; i < amount; i++)
		{
			CoinIcon coin = Instantiate(coinPrefab, worldPos, Quaternion.identity, transform);
			coin.gameObject.SetActive(true);
			coin.Fly(target);
			flyingCoins.Add(coin);
		}
	}
}
