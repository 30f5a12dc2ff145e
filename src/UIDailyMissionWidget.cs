/*
 * Refreshes one daily mission entry from MM.inst about once a second. Name and description are
 * rewritten only when the mission object or its normalised progress differs from the cached copy.
 * The state labels, slider and flasher are rewritten when the state differs or the reward has been
 * collected. cachedData, cachedState and lastPercent carry each refresh's values into the next.
 * While the mission is in progress the entry shows a percentage and a countdown to the end of the
 * day from GM.inst.GetNowTime; in other states those items are hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current daily mission, refreshed at most once a second; labels are rebuilt only when
/// the mission object, its progress or its state changes.
/// </summary>
public class UIDailyMissionWidget : MonoBehaviour
{
	public LocalizationLabel_Format missionName;

	public LocalizationLabel_Format missionTimeDescriptor;

	public LocalizationLabel_Format missionDescription;

	public Text timer;

	public UIGaugeController missionProgressSlider;

	public GameObject missionFlasher;

	private float lastUpdate;

	private DailyMissionData cachedData;

	[Header("Percentage")]
	public Text percentageText;

	public GameObject percentageHeading;

	public GameObject timerHeading;

	private DailyMissionState cachedState = DailyMissionState.InProgress;

	/// <summary>
	/// The -1 start lets the first in-progress refresh treat a progress of 0 or more as changed, so
	/// the percentage text gets written.
	/// </summary>
	private float lastPercent = -1f;

	private void Update()
	{
		// Uses scaled Time.time, so refreshes stop while the time scale is zero; lastUpdate starts
		// at 0, so the first timed refresh waits until a second of game time has passed.
		if (Time.time - lastUpdate > 1f)
		{
			lastUpdate = Time.time;
			Populate();
		}
	}

	public void Populate()
	{
		bool missionChanged = false;
		if (MM.inst.GetDailyMissionDetails() != cachedData)
		{
			cachedData = MM.inst.GetDailyMissionDetails();
			missionChanged = true;
		}
		if (cachedData == null)
		{
			return;
		}
		if (missionChanged || cachedData.GetNormalisedProgress() != lastPercent)
		{
			if (missionName != null)
			{
				missionName.PopulateText(cachedData.GetMissionNameKey());
			}
			if (missionDescription != null)
			{
				missionDescription.PopulateText(cachedData.GetMissionDescriptionKey(), Mathf.Clamp(cachedData.progress, 0, cachedData.goal).ToString(), cachedData.goal.ToString());
			}
		}
		// The last clause keeps this block running on every refresh while the reward is collected,
		// so the countdown to the next mission in the descriptor is rewritten each second.
		if (missionChanged || cachedState != cachedData.MissionState || cachedData.MissionState == DailyMissionState.FinishedAndCollectedReward)
		{
			if (missionTimeDescriptor != null)
			{
				if (cachedData.MissionState != DailyMissionState.FinishedAndCollectedReward)
				{
					if (cachedData.MissionState == DailyMissionState.InProgress)
					{
						missionTimeDescriptor.PopulateText("DAILY_MISSION_AVAILABLE");
					}
					else if (cachedData.MissionState == DailyMissionState.FinishedNotCollected)
					{
						missionTimeDescriptor.PopulateText("DAILY_MISSION_COMP");
					}
				}
				else
				{
					TimeSpan timeLeft = CalculateTimeToMissionExpiry();
					// For example, at 21:15:30 this reads 2h44m29s; the fields are not
					// zero-padded.
					missionTimeDescriptor.PopulateText("DAILY_MISSION_NEXT", $"{timeLeft.Hours}h{timeLeft.Minutes}m{timeLeft.Seconds}s");
				}
				missionTimeDescriptor.gameObject.SetActive(cachedData.MissionState != DailyMissionState.InProgress);
				if (Panel_MissionsDaily.inst.selected)
				{
					timer.alignment = ((cachedData.MissionState == DailyMissionState.InProgress) ? TextAnchor.MiddleCenter : TextAnchor.MiddleRight);
				}
				else
				{
					timer.alignment = TextAnchor.MiddleRight;
				}
				if (missionProgressSlider != null)
				{
					// For an in-progress mission, this 0 is replaced by the real progress further
					// down in the same call.
					missionProgressSlider.SetValue((cachedData.MissionState == DailyMissionState.FinishedNotCollected) ? 1f : 0f);
				}
				if (missionFlasher != null)
				{
					missionFlasher.SetActive(cachedData.MissionState == DailyMissionState.InProgress || cachedData.MissionState == DailyMissionState.FinishedNotCollected);
				}
				missionTimeDescriptor.targetLabel.alignment = ((cachedData.MissionState != DailyMissionState.FinishedAndCollectedReward && cachedData.MissionState != DailyMissionState.InProgress && cachedData.MissionState != DailyMissionState.FinishedNotCollected) ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter);
			}
			if (Panel_MissionsDaily.inst.selected)
			{
				// Rebuilds the whole panel on a state change while it is selected, without
				// populating this widget again.
				Panel_MissionsDaily.inst.Populate(updateMissionWidget: false);
			}
		}
		if (missionDescription != null)
		{
			missionDescription.gameObject.SetActive(cachedData.MissionState != DailyMissionState.FinishedAndCollectedReward);
		}
		// Stored after the comparisons above, so the next refresh detects a state change against
		// this value.
		cachedState = cachedData.MissionState;
		if (cachedState == DailyMissionState.InProgress)
		{
			float normalisedProgress = cachedData.GetNormalisedProgress();
			if (normalisedProgress != lastPercent)
			{
				if (percentageText != null)
				{
					if (!percentageText.gameObject.activeSelf)
					{
						percentageText.gameObject.SetActive(true);
					}
					// The cast truncates, so 0.456 shows as 45%.
					percentageText.text = $"{(int)(normalisedProgress * 100f)}%";
				}
				if (percentageHeading != null && !percentageHeading.activeSelf)
				{
					percentageHeading.SetActive(true);
				}
				lastPercent = normalisedProgress;
			}
			if (missionProgressSlider != null)
			{
				missionProgressSlider.SetValue(normalisedProgress);
			}
			if (timer != null)
			{
				if (!timer.gameObject.activeSelf)
				{
					timer.gameObject.SetActive(true);
				}
				if (timerHeading != null && !timerHeading.activeSelf)
				{
					timerHeading.SetActive(true);
				}
				TimeSpan timeLeft = CalculateTimeToMissionExpiry();
				// Drops leading zero units: 0h5m3s shows as 5m3s and 0h0m42s as 42s.
				if (timeLeft.Hours > 0)
				{
					timer.text = $"{timeLeft.Hours}h{timeLeft.Minutes}m{timeLeft.Seconds}s";
				}
				else if (timeLeft.Minutes > 0)
				{
					timer.text = $"{timeLeft.Minutes}m{timeLeft.Seconds}s";
				}
				else
				{
					timer.text = $"{timeLeft.Seconds}s";
				}
			}
		}
		else
		{
			if (percentageText != null && percentageText.gameObject.activeSelf)
			{
				percentageText.gameObject.SetActive(false);
			}
			if (percentageHeading != null && percentageHeading.activeSelf)
			{
				percentageHeading.SetActive(false);
			}
			if (timer != null && timer.gameObject.activeSelf)
			{
				timer.gameObject.SetActive(false);
			}
			if (timerHeading != null && timerHeading.activeSelf)
			{
				timerHeading.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Clearing the cache makes the next Populate see a changed mission and rebuild its labels.
	/// </summary>
	private void OnDisable()
	{
		cachedData = null;
	}

	private TimeSpan CalculateTimeToMissionExpiry()
	{
		DateTime nowTime = GM.inst.GetNowTime();
		// Counts to 23:59:59 of the current day, one second short of midnight; at 22:30:00 this
		// gives 1 hour 29 minutes 59 seconds.
		return new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 23, 59, 59) - nowTime;
	}
}
