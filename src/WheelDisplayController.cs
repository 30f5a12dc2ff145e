/*
 * Drives a prize wheel. A character preview is spawned on the wheel, and SpinNow picks a slot
 * holding the requested reward and starts the Spin coroutine. Spin blocks input, turns the wheel
 * to that slot with pointer ticks, drops the prize and waits for a tap. It then restores input and
 * passes the reward to the callback. SetReward places a skin or trail preview at an anchor, and
 * ClearEquippedReward removes it at the end of the spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WheelDisplayController : MonoBehaviour
{
	public RuntimeAnimatorController wheelAnimatorController;

	public GameObject root;

	private SkinPreview spawnedSkinPreview;

	public Transform skinPreviewRoot;

	public Transform wheelSpinner, wheelPointer;

	public WheelRewards[] wheelRewards = new WheelRewards[8];

	public Transform[] wheelStopTargets;

	public Transform prizeDropper, prizeDropperStartPoint, prizeDropperEndPoint;

	/// <summary>
	/// Evaluated at spin progress 0..1; its value, never taken below 0.2 so the spin ends, scales a
	/// base speed of 360 degrees per second.
	/// </summary>
	public AnimationCurve spinCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));

	public int numPreSpins = 3;

	public GoEaseType prizeEaseType = GoEaseType.BounceOut;

	private GameObject spawnedPreview;

	private SkinPreview rewardSkinPreview;

	public Transform worldSpaceRewardAnchorPoint, worldSpaceRewardAnchorPoint_Trail;

	int anim_Wheel_Spin = Animator.StringToHash("Wheel_Spin");

	/// <summary>
	/// Holds one celebration state; Spin picks an entry at random, so more hashes can be added
	/// here.
	/// </summary>
	int[] anim_Wheel_Celebrate = new int[] {
		Animator.StringToHash("Wheel_Celebrate01")
	};

	public int debugTargetSlot;

	System.Action<WheelRewards> onComplete;

	public float kick;

	/// <summary>
	/// Spawns a seperate copy of skin preview as a child of the wheel. This way we can animate the wheel independently of the shop
	/// preview.
	/// </summary>
	/// <param name="skinType">Skin type.</param>
	public void SetSkinPreview(PlayerSkin skinType)
	{
		if (spawnedSkinPreview != null)
		{
			Destroy(spawnedSkinPreview.gameObject);
		}

		spawnedSkinPreview = Instantiate(TM.inst.GetPlayer(skinType).skinPreview, skinPreviewRoot);
		spawnedSkinPreview.transform.localPosition = Vector3.zero;
		spawnedSkinPreview.transform.localRotation = Quaternion.identity;
		spawnedSkinPreview._animator.runtimeAnimatorController = wheelAnimatorController;
		spawnedSkinPreview.ToggleDrill(false);
	}

	public void ClearEquippedReward(){
		if (spawnedPreview != null)
		{
			Destroy(spawnedPreview);
		}
	}

	public void SetReward(PlayerSkin skinType)
	{
		ClearEquippedReward();

		spawnedPreview = Instantiate(TM.inst.GetPlayer(skinType).skinPreview, worldSpaceRewardAnchorPoint).gameObject;
		spawnedPreview.transform.localPosition = Vector3.zero;
		spawnedPreview.transform.localEulerAngles = Vector3.zero;

		rewardSkinPreview = spawnedPreview.GetComponent<SkinPreview>();
		rewardSkinPreview.SetState(SkinPreview.PreviewState.Selected);
	}

	public void SetReward(TrailType trailType)
	{
		ClearEquippedReward();

		spawnedPreview = Instantiate(TM.inst.GetTrail_Customise(trailType).preview, worldSpaceRewardAnchorPoint_Trail).gameObject;
		spawnedPreview.transform.localPosition = Vector3.zero;
		spawnedPreview.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		TrailPreview trailPreview = spawnedPreview.GetComponent<TrailPreview>();
		trailPreview.Select(true);
	}

	[ContextMenu("Spin!")]
	public void Debug_Spin()
	{
		StartCoroutine(Spin(debugTargetSlot));
	}


	/// <summary>
	/// Spins the wheel directly to the specified reward
	/// </summary>
	/// <param name="toGive"></param>
	public void SpinNow(WheelRewards toGive, System.Action<WheelRewards> callback)
	{
		// Both are stored before the coroutine starts because Spin reads cachedRewardType and
		// onComplete only at its end.
		onComplete = callback;
		cachedRewardType = toGive;
		StartCoroutine(Spin(GetSlotForReward(toGive)));
	}

	void OnEnable()
	{
		prizeDropper.position = prizeDropperStartPoint.position;
	}

	void Update()
	{
		// Unity's == treats destroyed objects as null, so once ClearEquippedReward destroys the
		// reward preview this stops calling into it.
		if (rewardSkinPreview != null)
		{
			rewardSkinPreview.UpdatePreview();
		}
	}

	IEnumerator Spin(int targetSlot)
	{
		SprocketInputModule.inst.blockInput = true;

		SM.inst.PlaySFX(SFXType.UI_WHEEL_DRUMROLL);

        Panel_Wheel.inst.closeButton.SetActive(false);

        // The slot index comes from wheelRewards, so wheelStopTargets needs an entry for every
        // wheelRewards slot.
        Transform target = wheelStopTargets[targetSlot];

        yield return null;

		// Needs SetSkinPreview to have run first, since the spawned preview's animator is used
		// here and again for the celebration.
		spawnedSkinPreview._animator.Play(anim_Wheel_Spin);

		yield return new WaitForSeconds(0.8f);

		float totalDegreesToTurn = 0;
		Vector3 targetInPointer = wheelPointer.InverseTransformPoint(target.position);
		// Vector3.Angle is unsigned (0 to 180), so the sign comes from which side of the pointer
		// the target is on. For example, a target 90 degrees to the right with 3 pre-spins gives
		// 90 + 1080 = 1170 degrees.
		totalDegreesToTurn += Vector3.Angle(Vector3.up, (target.position - wheelSpinner.position).normalized) * (targetInPointer.x > 0 ? 1 : -1);
		totalDegreesToTurn += numPreSpins * 360;

		float turned = 0;
		// Starting at 22.5 puts the first tick after 22.5 degrees, then one every 45 degrees.
		kick = 22.5f;
		while (turned < totalDegreesToTurn)
		{
			float normalised = turned / totalDegreesToTurn;

			// At 60 fps with a curve value of 1 this turns 6 degrees a frame; near the end the
			// floor still gives 1.2.
			float speed = 360f * Mathf.Max(spinCurve.Evaluate(normalised), 0.2f) * Time.deltaTime;
			turned += speed;
			kick += speed;

			wheelSpinner.Rotate(Vector3.forward, speed, Space.Self);

			if (kick > 45f)
			{
				// Keeps the overshoot past 45 so ticks stay evenly spaced across uneven frames.
				kick = Mathf.Clamp(kick - 45f, 0, 100f);
				wheelPointer.localEulerAngles = new Vector3(0, 0, -35);
				Go.killAllTweensWithTarget(wheelPointer);

				// The bounce gets shorter as the spin goes on: 0.6 s at the start, 0.45 s at a
				// quarter, and 0.3 s from halfway on.
				Go.to(wheelPointer, Mathf.Clamp(0.6f * (1 - normalised), 0.3f, 0.6f), new GoTweenConfig().localEulerAngles(new Vector3(0, 0, 35), true).setEaseType(GoEaseType.BounceOut));
				SM.inst.PlaySFX(SFXType.UI_WHEEL_TICK);
			}

			yield return null;
		}

		SM.inst.PlaySFX(SFXType.UI_WHEEL_FINISHED);

		spawnedSkinPreview._animator.CrossFade(anim_Wheel_Celebrate[Random.Range(0, anim_Wheel_Celebrate.Length)], 0.25f);

		yield return new WaitForSeconds(1);

		SM.inst.PlaySFX(SFXType.UI_WHEEL_PRIZE_AWARD);
		Go.to(prizeDropper, .5f, new GoTweenConfig().position(prizeDropperEndPoint.position).setEaseType(prizeEaseType));

		yield return new WaitForSeconds(0.5f);

		switch (cachedRewardType)
		{
			case WheelRewards.RechargeCard:
				SM.inst.PlaySFX(SFXType.UI_CARD_DEPLETED_REVIVE);
				Panel_Wheel.inst.cardSlots[0].Wheel_FlashTime();
				Panel_Wheel.inst.cardSlots[2].Wheel_FlashTime();
				break;
			case WheelRewards.CardPackAndSpin:
				// Adds two tokens to the save data, then refreshes the panel so the new count
				// shows before the tap.
				GM.inst.currentSaveData.createdTokens += 2;
				Panel_Wheel.inst.UpdateDetails();
				break;
		}

		Panel_Wheel.inst.tapButton.SetCanvas(true, .5f);

		while(!WaitForInput()) {
			yield return null;
		}

		SM.inst.PlaySFX(SFXType.UI_GAME_OVER_SLIDE_UP);

		Panel_Wheel.inst.tapButton.SetCanvas(false, .5f);
		Go.to(prizeDropper, .5f, new GoTweenConfig().position(prizeDropperStartPoint.position).setEaseType(GoEaseType.QuadIn));

		yield return new WaitForSeconds(0.5f);
		ClearEquippedReward();

		SprocketInputModule.inst.blockInput = false;
        Panel_Wheel.inst.closeButton.SetActive(true);

		if (onComplete != null)
		{
			onComplete(cachedRewardType);
		}
	}

	bool WaitForInput()
	{
		return (Input.GetMouseButtonUp(0) || SprocketInputModule.inst.interfaceBinding.Confirm.WasReleased || SprocketInputModule.inst.interfaceBinding.Cancel.WasReleased);
	}

	public int GetSlotForReward(WheelRewards rewardType)
	{
		// Starts at a random slot and walks forward with wraparound, so when several slots match,
		// the choice varies. For example, with 8 slots, a start at 6 and a match only at 1, it
		// checks 6, 7, 0 and then 1.
		int wheelSlot = Random.Range(0, wheelRewards.Length);

		for (int i = 0; i < wheelRewards.Length; i++)
		{
			if (wheelRewards[wheelSlot] == rewardType)
			{
				return wheelSlot;
			}

			wheelSlot++;

			if (wheelSlot >= wheelRewards.Length)
			{
				wheelSlot = 0;
			}
		}

		// If no slot holds the reward, the error is logged and slot 0 is used, so the wheel lands
		// on whatever slot 0 holds.
		Debug.LogError(string.Format("Could not find a slot with reward type: {0} This should not happen!", rewardType));

		return 0;
	}

	/// <summary>
	/// Defaults to Trail, so a Debug_Spin run before any SpinNow resolves as a trail prize.
	/// </summary>
	WheelRewards cachedRewardType = WheelRewards.Trail;
}
