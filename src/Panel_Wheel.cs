/*
 * Gaining focus shows the panel, hides the tap button, and refreshes the token count and loadout
 * cards. OnClickedSpin spends a token, draws a reward among those still possible, and hands it to
 * WheelDisplayController to animate. When the wheel stops, it calls back OnSpinComplete, which
 * grants the reward and saves. The spinning flag refuses new spins until that callback arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize wheel. A spin costs one token; the reward is drawn at random among those that can
/// still be given, shown by the wheel's spin, then applied and saved.
/// </summary>
public class Panel_Wheel : UIContainer
{
	public static Panel_Wheel inst = null;

	public GameObject _root;
	public CanvasGroup _mainCanvasGroup;
	public GameObject closeButton;
	public CanvasGroup tapButton;
	public UICardSlot[] cardSlots;
	public Text tokenCount;
	public WheelDisplayController wheelDisplay;

	/// <summary>
	/// Set only after a token has been spent and cleared only in OnSpinComplete.
	/// </summary>
	private bool spinning;
	/// <summary>
	/// Candidates picked while building the choices; only the one for the drawn reward is ever
	/// granted.
	/// </summary>
	private Card rewardCard;
	private PlayerSkin rewardSkin;
	private TrailType rewardTrail;

	void Awake()
	{
		inst = this;
		Show(false);
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);
		_root.SetActive(true);
		tapButton.SetCanvas(false);
		Show(true);
		UpdateDetails();
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);
		if (reason == ContainerFocusReason.FocusMovedDownStack)
		{
			Show(false);
		}
	}

	public void Show(bool state)
	{
		_mainCanvasGroup.SetCanvas(state, 0.3f);
	}

	/// <summary>
	/// Token count and the loadout cards, slot i showing loadout slot i.
	/// </summary>
	public void UpdateDetails()
	{
		SaveData save = GM.inst.currentSaveData;
		tokenCount.text = save.GetTokenCount().ToString();
		// Bounded by both lengths: with 3 slots and a loadout of 2, slots 0 and 1 are refreshed
		// and slot 2 keeps what it showed before.
		for (int i = 0; i < cardSlots.Length && i < save.currentLoadout.Count; i++)
		{
			cardSlots[i].Populate(save.GetLoadoutCard(i), save.GetLoadoutCardData(i), true);
		}
	}

	public void OnClickedSpin()
	{
		SaveData save = GM.inst.currentSaveData;
		// The spinning check comes first, so a click during a spin never spends a token.
		if (spinning || !save.SpendToken(-1, out _))
		{
			return;
		}
		spinning = true;
		UpdateDetails();

		// CardPackAndSpin is always possible, and each other reward joins only when it can be
		// given: with no filled slot, no Uber card, and every skin and trail owned, the draw is
		// always CardPackAndSpin.
		List<WheelRewards> choices = new List<WheelRewards> { WheelRewards.CardPackAndSpin };
		if (save.GetNumberOfFilledSlots() > 0)
		{
			choices.Add(WheelRewards.RechargeCard);
		}
		List<Card> uberCards = CardM.inst.cards.FindAll(c => c.cardRarity == CardRarity.Uber);
		if (uberCards.Count > 0)
		{
			rewardCard = uberCards[Random.Range(0, uberCards.Count)];
			choices.Add(WheelRewards.UberCard);
		}
		List<Digger_Player> skins = TM.inst.players.FindAll(p => !save.DoesOwnSkin(p.skinType));
		if (skins.Count > 0)
		{
			rewardSkin = skins[Random.Range(0, skins.Count)].skinType;
			choices.Add(WheelRewards.Character);
		}
		List<PlayerTrail> trails = TM.inst.playerTrails.FindAll(t => !save.DoesOwnTrail(t.trailType));
		if (trails.Count > 0)
		{
			rewardTrail = trails[Random.Range(0, trails.Count)].trailType;
			choices.Add(WheelRewards.Trail);
		}
		// Uniform over the candidates, however many stop targets show each reward.
		WheelRewards reward = choices[Random.Range(0, choices.Count)];
		Debug.Log("Wheel reward: " + reward);

		if (reward == WheelRewards.Character)
		{
			wheelDisplay.SetReward(rewardSkin);
		}
		else if (reward == WheelRewards.Trail)
		{
			wheelDisplay.SetReward(rewardTrail);
		}
		else
		{
			wheelDisplay.ClearEquippedReward();
		}
		wheelDisplay.SetSkinPreview(save.CurrentPlayerSkin);
		wheelDisplay.SpinNow(reward, OnSpinComplete);
	}

	/// <summary>
	/// CardPackAndSpin's tokens were already added by the wheel.
	/// </summary>
	void OnSpinComplete(WheelRewards reward)
	{
		SaveData save = GM.inst.currentSaveData;
		save.rewardsReceivedFromWheel.Add((int)reward, 1);
		switch (reward)
		{
			case WheelRewards.UberCard:
				save.AddCardToDeck(rewardCard.CreateData());
				break;
			case WheelRewards.Character:
				save.BuyPlayerSkin(rewardSkin);
				break;
			case WheelRewards.Trail:
				save.BuyPlayerTrail(rewardTrail);
				break;
			case WheelRewards.RechargeCard:
				for (int i = 0; i < save.currentLoadout.Count; i++)
				{
					CardData data = save.GetLoadoutCardData(i);
					if (data != null)
					{
						// Raises each filled slot to at least a fresh card's time and never lowers
						// it: 12 left against a fresh 30 becomes 30, while 45 stays 45.
						data.timeRemaining = Mathf.Max(data.timeRemaining, save.GetLoadoutCard(i).CreateData().timeRemaining);
					}
				}
				break;
		}
		spinning = false;
		UpdateDetails();
		GM.inst.SaveGame(true, false);
	}
}
