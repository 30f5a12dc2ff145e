/*
 * Lists every mission grouped by required level, with one container per level holding a stacked
 * widget for each of that level's missions. On focus it builds the level dictionary once and calls
 * Populate, which creates the widgets on its first call and only refreshes them on later calls,
 * then scrolls towards the first completed mission. When focus moves down the stack it fades out,
 * brings back the pre-game panel and card slots, and deactivates the root after 0.5 s unless it
 * was selected again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Panel_Missions : UIContainer
{
	public static Panel_Missions inst = null;

	public GameObject _root;
	public CanvasGroup _mainCanvasGroup;
	public UIMissionWidget missionPrefab;
	public UIMissionContainer containerPrefab;
	public RectTransform missionWidgetParent;
	public RectTransform scrollRect;
	public RectTransform coinFlashIcon;
	public CanvasGroup coinFlashCanvas;
	public ScrollRect scroller;

	/// <summary>
	/// Built once and then reused, so new missions added to MM after the first build do not appear.
	/// </summary>
	private Dictionary<int, List<MissionDetails>> levelMissions;	// Level required, missions unlocked on that level
	private List<UIMissionWidget> missionWidgets = new List<UIMissionWidget>();
	private List<UIMissionContainer> containers = new List<UIMissionContainer>();
	private bool initialPopulate = false;

	private float padding = 20f;

	void Awake()
	{
		inst = this;
		Show(false, false);
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

		coinFlashCanvas.alpha = 0;

		BuildMissionLevelDictionary();
		Populate();

		_root.SetActive(true);
		Show(true);

		// Only opening from below (up the stack) hides the pre-game panel and moves the card
		// slots.
		if (reason == ContainerFocusReason.FocusMovedUpStack)
		{
			Panel_PreGame.inst.Show(false, false, 0.3f);
			UICardSlotManager.inst.Move(true, true);
		}
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);
		StartCoroutine(FadeAndClose(reason));
		coinFlashCanvas.alpha = 0;
		// Repopulates the arrow menu with its current open state.
		UIArrowMenuController.inst.Populate(UIArrowMenuController.inst.isOpen);
	}

	IEnumerator FadeAndClose(ContainerFocusReason reason)
	{
		Show(false);
		if (reason == ContainerFocusReason.FocusMovedDownStack)
		{
			Panel_PreGame.inst.Show(true, true, 0.3f);
			UICardSlotManager.inst.Show(true);
		}
		yield return new WaitForSeconds(0.5f);
		if (selected == false) _root.SetActive(false);
	}

	public void Show(bool state, bool instant = false)
	{
		_mainCanvasGroup.alphaTo(0.3f, (state) ? 1f : 0f);
		_mainCanvasGroup.blocksRaycasts = state;
		_mainCanvasGroup.interactable = state;
	}

	/// <summary>
	/// Groups missions by requiredLevel, keeping list order within each level; containers follow
	/// this dictionary's enumeration order.
	/// </summary>
	private void BuildMissionLevelDictionary()
	{
		if (levelMissions != null)
			return;

		levelMissions = new Dictionary<int, List<MissionDetails>>();
		// First let's get all unique levels
		for (int i = 0; i < MM.inst.missions.Count; i++)
		{
			if (levelMissions.ContainsKey(MM.inst.missions[i].requiredLevel) == false)
			{
				levelMissions.Add(MM.inst.missions[i].requiredLevel, new List<MissionDetails>());
			}
			levelMissions[MM.inst.missions[i].requiredLevel].Add(MM.inst.missions[i]);
		}
	}

	public void Populate()
	{
		// The first call instantiates the layout; later calls only refresh the existing widgets
		// and containers.
		if (initialPopulate == false)
		{
			initialPopulate = true;

			float height = 0f;
			bool didAdd = false;

			UIMissionWidget missionWidget = null;

			float totalYPos = 0f;
			// Iterate through each level category
			foreach(KeyValuePair<int, List<MissionDetails>> kvp in levelMissions)
			{
				Vector2 pos = Vector2.zero;
				if (containers.Count > 0)
				{
					// Each new container goes below the previous one, offset by that container's
					// rect.y and 20 more units.
					pos = containers[containers.Count - 1]._transform.anchoredPosition + new Vector2(0, containers[containers.Count - 1]._transform.rect.y - 20f);
				}

				Vector2 startPos = Vector2.zero;
				Vector2 finalPos = pos;
				// Create a container
				UIMissionContainer container = Instantiate(containerPrefab, containerPrefab._transform.position, containerPrefab._transform.rotation, missionWidgetParent);				
				if (container != null)
				{					
					container._transform.anchoredPosition = finalPos;
					container.gameObject.SetActive(true);
					// First sibling, so later containers draw behind earlier ones.
					container._transform.SetAsFirstSibling();
					containers.Add(container);
					
				}
				// Spawn a mission widget for each missiion
				pos = new Vector2(0, -60f);
				for (int i = 0; i < kvp.Value.Count; i++)
				{
					missionWidget = Instantiate(missionPrefab, missionPrefab._rootTransform.position, missionPrefab._rootTransform.rotation, container._transform);
					missionWidget.Populate(MM.inst.missions[i], this);
					if (container.widgets.Count > 0)					
					{						
						pos.y -= Mathf.Abs(container.widgets[container.widgets.Count - 1]._rootTransform.rect.min.y) + padding;
						height = Mathf.Abs(pos.y);
						didAdd = true;
					}
					missionWidget._rootTransform.anchoredPosition = pos;
					missionWidget.gameObject.SetActive(true);
					missionWidget.Populate(kvp.Value[i], this);
					missionWidgets.Add(missionWidget);
					container.widgets.Add(missionWidget);
					startPos.y += (missionWidget._rootTransform.rect.height + padding);
				}
				// The container height is the sum of each widget's height plus 20, with 60 more
				// for the header area.
				container._transform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, startPos.y + 60f);

				totalYPos += Mathf.Abs(container._transform.rect.y);
				container.Populate(kvp.Key);
			}

			// The content is resized only if some container holds two or more widgets.
			if (didAdd)
			{
				missionWidgetParent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalYPos + 80f);
			}
		}
		else
		{
			for (int i = 0; i < missionWidgets.Count; i++)
			{
				missionWidgets[i].Refresh();
			}

			for (int i = 0; i < containers.Count; i++)
			{
				containers[i].Refresh();
			}
		}

		// Get first mission that is complete

		int numMissions = missionWidgets.Count;
		int firstCompleteIndex = -1;
		for(int i =0; i < numMissions; i++)
		{
			if (missionWidgets[i].CachedMissionDetails.IsComplete())
			{
				firstCompleteIndex = i;
				break;
			}
		}

		// Scrolls so that the first completed mission's container is in view. Its anchored y over
		// the content height gives a fraction; for example, -500 over 2000 gives 0.25, so the
		// position becomes 0.75. It then moves down a further 0.25 × index / count, and index 4 of
		// 20 gives 0.70. A position of 1 is the top.
		if (firstCompleteIndex != -1)
		{
			float offsettooLargeByThisAmount = ((RectTransform)missionWidgets[firstCompleteIndex]._rootTransform.parent).anchoredPosition.y;
			float percentage = offsettooLargeByThisAmount / missionWidgetParent.sizeDelta.y;
			scroller.verticalNormalizedPosition = 1f - Mathf.Abs(percentage);
			float quarter = 0.25f * ((float)firstCompleteIndex / numMissions);
			scroller.verticalNormalizedPosition -= quarter;
		}
	}

	/// <summary>
	/// Kills earlier tweens so that repeated flashes restart from scale 1 and full alpha, then
	/// grows the icon to 1.6 while fading it out over 0.25 s.
	/// </summary>
	public void FlashCoinIcon()
	{
		Go.killAllTweensWithTarget(coinFlashIcon);
		Go.killAllTweensWithTarget(coinFlashCanvas);

		coinFlashIcon.localScale = Vector3.one;
		coinFlashCanvas.alpha = 1f;

		// Make the sound bing
		SM.inst.PlaySFX(SFXType.UI_FLASH_COIN_EARNED);

		Go.to(coinFlashIcon, 0.25f, new GoTweenConfig().scale(new Vector3(1.6f, 1.6f, 1.6f)));
		coinFlashCanvas.alphaTo(0.25f, 0f);
	}
}
