/*
 * Shows the single daily mission, with one of four roots active according to its state, and
 * handles accepting it and collecting its reward. On focus it shows the panel, switches the
 * mission tutorial finger on only the first time and saves that flag, then populates. Accepting
 * sets the state to in progress and saves; collecting the reward grants a token, updates the daily
 * streak counters and leaderboards, animates the ticket icon and saves.
 */
using UnityEngine;

public class Panel_MissionsDaily : UIContainer
{
	public static Panel_MissionsDaily inst = null;

	public GameObject _root;
	public CanvasGroup _mainCanvasGroup;
	public RectTransform missionContent;

	public RectTransform ticketIconRect;

	public UIDailyMissionWidget dailyMissionWidget;

	public GameObject notAcceptedRoot;
	public GameObject inProgressRoot;
	public GameObject finishedNotCollected;
	public GameObject finishedAndCollectedReward;

	public GameObject tutorialFingerMissions;

	void Awake()
	{
		inst = this;
	}	

	/// <summary>
	/// Cache is called on the in-game tutorial panel before this panel shows.
	/// </summary>
	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

		Panel_TutorialInGame.inst.Cache();
        
		_root.SetActive(true);
		Show(true);

		// The flag is saved right away, so the finger moves from the pre-game panel to this one
		// only once per save.
		if (GM.inst.currentSaveData.seenFirstMissionTutorial == false)
		{
			Panel_PreGame.inst.tutorialFingerMissions.SetActive(false);
			tutorialFingerMissions.SetActive(true);
			GM.inst.currentSaveData.seenFirstMissionTutorial = true;
			GM.inst.SaveGame(true, false);
		}
		else
		{
			tutorialFingerMissions.SetActive(false);
		}
		Populate(true);
	}
	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);

		// Only a close, with focus moving down the stack, hides the panel.
		if (reason == ContainerFocusReason.FocusMovedDownStack)
		{
			Show(false);
		}
	}

	public void Show(bool state, bool instant = false)
	{
		_mainCanvasGroup.alphaTo(0.3f, (state) ? 1f : 0f);
		_mainCanvasGroup.blocksRaycasts = state;
		_mainCanvasGroup.interactable = state;
	}

	/// <summary>
	/// Content is 350 tall while the mission is open and 220 once the reward is collected.
	/// </summary>
	public void SetSize(bool open)
	{
		missionContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (open) ? 350 : 220);
	}

	public void Populate(bool updateMissionWidget = true)
	{
		DailyMissionData data = MM.inst.GetDailyMissionDetails();

		// The four states are compared separately, so exactly one root is active for any of these
		// states.
		notAcceptedRoot.SetActive(data.MissionState == DailyMissionState.NotAccepted);
		inProgressRoot.SetActive(data.MissionState == DailyMissionState.InProgress);
		finishedNotCollected.SetActive(data.MissionState == DailyMissionState.FinishedNotCollected);
		finishedAndCollectedReward.SetActive(data.MissionState == DailyMissionState.FinishedAndCollectedReward);

		SetSize(data.MissionState != DailyMissionState.FinishedAndCollectedReward);

		if (updateMissionWidget)
		{
			dailyMissionWidget.Populate();
		}
	}

	public void OnClickedAcceptMission()
	{
		MM.inst.GetDailyMissionDetails().MissionState = DailyMissionState.InProgress;
		Populate();

		GM.inst.SaveGame(true, false);
	}

	/// <summary>
	/// Marks the reward collected, then grants one token and bumps the completed-dailies counter
	/// and the current streak. A new best streak is stored and reported only when it beats the old
	/// best; the total dailies count is reported every time. The ticket then pops from 1.5 scale
	/// back to 1, and the game is saved.
	/// </summary>
	public void OnClickedAcceptReward()
	{
		MM.inst.GetDailyMissionDetails().MissionState = DailyMissionState.FinishedAndCollectedReward;

		GM.inst.currentSaveData.createdTokens++;
		GM.inst.currentSaveData.miscellaneousEvents.Add((int)MiscellaneousEvent.DailiesCompleted, 1);
		GM.inst.currentSaveData.currentDailyStreak += 1;
		Debug.Log("Daily streak is now: " + GM.inst.currentSaveData.currentDailyStreak);
		if (GM.inst.currentSaveData.currentDailyStreak > GM.inst.currentSaveData.bestDailyStreak)
		{
			Debug.LogWarning("New best daily streak! New best is: " + GM.inst.currentSaveData.currentDailyStreak);
			GM.inst.currentSaveData.bestDailyStreak = GM.inst.currentSaveData.currentDailyStreak;
			GM.inst.ReportLeaderboardScore(GM.LeaderboardType.BestDailyStreak, GM.inst.currentSaveData.bestDailyStreak);
		}
		GM.inst.ReportLeaderboardScore(GM.LeaderboardType.TotalDailyMissions, GM.inst.currentSaveData.miscellaneousEvents.GetCount((int)MiscellaneousEvent.DailiesCompleted));
		Populate();

		ticketIconRect.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		Go.to(ticketIconRect, 1f, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.ElasticOut));
		SM.inst.PlaySFX(SFXType.UI_GIFT_COIN_TADA);
		GM.inst.SaveGame(true, false);
	}
}
