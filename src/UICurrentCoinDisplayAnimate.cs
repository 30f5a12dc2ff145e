using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the label up towards the saved coin balance, ten coins per step while more than ten
/// short, then one at a time; a label above the balance drops to it.
/// </summary>
public class UICurrentCoinDisplayAnimate : MonoBehaviour
{
	public Text coinLabel;

	public RectTransform coinRect;

	public int currentCoins;

	public bool animate;

	private float nextTimeSkip;

	public void Setup(int val)
	{
		currentCoins = val;
		animate = true;
	}

	private void Update()
	{
		if (GM.inst.currentSaveData != null && coinLabel.text != null && animate)
		{
			if (nextTimeSkip > Time.unscaledTime)
			{
				return;
			}
			if (currentCoins < GM.inst.currentSaveData.coins)
			{
				if (currentCoins < GM.inst.currentSaveData.coins - 10)
				{
					currentCoins += 10;
				}
				else
				{
					currentCoins++;
				}
				coinLabel.text = currentCoins.ToString();
				// One step per quarter second in unscaled time, so the count also runs while the
				// game is paused.
				nextTimeSkip = Time.unscaledTime + 0.25f;
			}
			else if (currentCoins > GM.inst.currentSaveData.coins)
			{
				currentCoins = GM.inst.currentSaveData.coins;
				coinLabel.text = currentCoins.ToString();
			}
			if (coinRect != null)
			{
				coinRect.anchoredPosition = new Vector2(-coinLabel.preferredWidth, 0f);
			}
			if (currentCoins == GM.inst.currentSaveData.coins)
			{
				animate = false;
			}
		}
	}

	private void Reset()
	{
		if (coinLabel == null)
		{
			coinLabel = GetComponent<Text>();
		}
	}
}
