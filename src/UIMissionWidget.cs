/*
 * Fills one mission row from its MissionDetails. Stars show finished tiers, and the row then shows
 * either progress, description and a claim button or, once every star is on, a complete icon and
 * text. Claiming calls CompleteMission, flashes the background, blocks input briefly and sends
 * coins from the button. It then repopulates with the same details so the row reflects the new
 * tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionWidget : MonoBehaviour
{
	public RectTransform _rootTransform;

	public LocalizationLabel_Format missionName;

	public LocalizationLabel_Format missionDescription;

	public Slider missionNormalisedProgress;

	public GameObject[] starsOff;

	public GameObject[] starsOn;

	public GameObject completeIcon;

	public Image back;

	public UIKey completeButton;

	public Text comleptionValue;

	private MissionDetails cachedMission;

	public int internalLevelUnlock;

	public MissionDetails CachedMissionDetails => cachedMission;

	public void Refresh()
	{
		Populate(cachedMission, completeButton.container);
	}

	public void Populate(MissionDetails details, UIContainer container)
	{
		cachedMission = details;
		if (missionName != null)
		{
			missionName.PopulateText(details.missionPublicName);
		}
		// With three stars, level 1 shows none on and level 3 shows two on; level 4 or more counts
		// as all tiers done, with all three on.
		bool allTiersDone = details.Data.level > starsOn.Length;
		for (int i = 0; i < starsOn.Length; i++)
		{
			starsOn[i].SetActive(i < details.Data.level - 1);
			// starsOff is indexed by the same loop, so it needs at least as many entries as
			// starsOn.
			starsOff[i].SetActive(i >= details.Data.level - 1);
		}
		if (!allTiersDone)
		{
			if (missionNormalisedProgress != null)
			{
				missionNormalisedProgress.value = details.GetNormalisedProgress();
			}
			if (completeButton != null)
			{
				completeButton.container = container;
				completeButton.gameObject.SetActive(true);
				completeButton.SetDisabled(!details.IsComplete());
				comleptionValue.text = details.GetReward().ToString();
			}
			if (completeIcon != null)
			{
				completeIcon.SetActive(false);
			}
			if (missionNormalisedProgress != null && !missionNormalisedProgress.gameObject.activeSelf)
			{
				missionNormalisedProgress.gameObject.SetActive(true);
			}
			if (missionDescription != null)
			{
				int requiredAmount = details.GetRequiredAmount();
				// Unlock missions pass only the required amount; other types also pass their
				// progress, clamped into 0 to the required amount.
				if (details.type == MissionType.Unlock)
				{
					missionDescription.PopulateText(details.missionPublicDescription, requiredAmount.ToString());
				}
				else
				{
					missionDescription.PopulateText(details.missionPublicDescription, Mathf.Clamp(details.Data.progress, 0, requiredAmount).ToString(), requiredAmount.ToString());
				}
			}
			return;
		}
		if (completeIcon != null)
		{
			completeIcon.SetActive(true);
		}
		if (completeButton != null)
		{
			completeButton.gameObject.SetActive(false);
		}
		if (missionNormalisedProgress != null && missionNormalisedProgress.gameObject.activeSelf)
		{
			missionNormalisedProgress.gameObject.SetActive(false);
		}
		if (missionDescription != null)
		{
			missionDescription.PopulateText("MISSIONCOMPLETE");
		}
	}

	public void OnClickedCompleteMission()
	{
		cachedMission.CompleteMission();
		if (back != null)
		{
			Color color = back.color;
			back.color = new Color(1f, 1f, 1f, 1f);
			back.colorTo(0.5f, color);
		}
		SprocketInputModule.realTimeBlocker = Time.unscaledTime + 1f;
		int coinsShown = cachedMission.GetReward();
		// The number passed to SpamCoinsBig is reduced here: 50 becomes 35, 100 becomes 50, and
		// anything above 100 becomes 75. The input block lengthens to 1.5 s for 100 and to 2 s for
		// anything above 100.
		if (coinsShown == 50)
		{
			coinsShown = 35;
		}
		else if (coinsShown == 100)
		{
			coinsShown = 50;
			SprocketInputModule.realTimeBlocker = Time.unscaledTime + 1.5f;
		}
		else if (coinsShown > 100)
		{
			coinsShown = 75;
			SprocketInputModule.realTimeBlocker = Time.unscaledTime + 2f;
		}
		CoinIcon.moveDuration = 0.75f;
		Panel_TextPopup.inst.SpamCoinsBig(coinsShown, completeButton.transform.position, accum: false);
		Populate(cachedMission, completeButton.container);
	}
}
