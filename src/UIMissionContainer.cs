/*
 * Shows a mission tier header and a lock overlay, depending on whether the saved player level
 * reaches the tier's level; Refresh repeats the last Populate.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMissionContainer : MonoBehaviour
{
	public RectTransform _transform;

	public LocalizationLabel_Format headerText;

	public GameObject lockIcon;

	public RectTransform lockedRoot;

	public List<UIMissionWidget> widgets;

	private int cachedLevel;

	public void Populate(int missionLevel)
	{
		cachedLevel = missionLevel;
		if (GM.inst.currentSaveData.level < missionLevel)
		{
			headerText.PopulateText("MISSION_LOCK", missionLevel.ToString());
			lockIcon.SetActive(true);
		}
		else
		{
			headerText.PopulateText("MISSION_UNLOCKED", missionLevel.ToString());
			lockIcon.SetActive(false);
		}
		SetLocked(GM.inst.currentSaveData.level < missionLevel);
	}

	private void SetLocked(bool state)
	{
		// Moved to last sibling so the overlay draws above the widgets.
		lockedRoot.SetAsLastSibling();
		lockedRoot.gameObject.SetActive(state);
	}

	public void Refresh()
	{
		// Needs an earlier Populate call, or cachedLevel is still 0.
		Populate(cachedLevel);
	}
}
