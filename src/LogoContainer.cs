/*
 * Moves a logo between three heights, one step per show or hide event of its SprocketContainer:
 * its captured start position, y 1.5 and y 3. Each change also passes SM a spin level (1, 2 or 3)
 * and the animated-background setting. StopAllListeners snaps the logo back to start and sends
 * level 0.
 */
using UnityEngine;
using System;

public class LogoContainer : SprocketContainer
{
	public GoTweenConfig showConfig, hideConfig;
	private Vector3 start, end;

	public GoTweenConfig rotateConfig;

	private Callback currentOnShow, currentOnHide;

	private LogoState state = LogoState.Hide;

	public Vector3[] defaultScales = new Vector3[3];

	protected override void Awake()
	{
		base.Awake();

		ResetAnchors();

		Go.killAllTweensWithTarget(transform);

	}

	public LogoState GetState()
	{
		return state;
	}

	public void ResetAnchors()
	{
		// The anchors come from wherever the transform sits when this runs, so the hidden position
		// follows the scene placement. The shown position keeps that x and z but fixes y at 3.
		start = transform.position;
		end = new Vector3(transform.position.x, 3, transform.position.z);
	}

	/// <summary>
	/// Jumps straight to a state with no tween or sound, unlike the trigger methods.
	/// </summary>
	public void SetState(LogoState newState)
	{
		switch (newState)
		{
			case LogoState.Hide:
				transform.position = start;
				SM.inst.UpdateMainLogoSpin(1, GM.inst.currentSaveData.enableAnimatedBackground);
				break;
			case LogoState.Half:
				transform.position = new Vector3(start.x, 1.5f, start.z);
				SM.inst.UpdateMainLogoSpin(2, GM.inst.currentSaveData.enableAnimatedBackground);
				break;
			case LogoState.Show:
				transform.position = end;
				SM.inst.UpdateMainLogoSpin(3, GM.inst.currentSaveData.enableAnimatedBackground);
				break;
		}

		state = newState;
	}

	protected override void TriggerShowEvent()
	{
		// Advances one step, Hide to Half or Half to Show. In Show nothing changes, so the check
		// below skips the sound and tween.
		LogoState newState = state;

		switch (state)
		{
			case LogoState.Hide:
				newState = LogoState.Half;
				SM.inst.UpdateMainLogoSpin(2, GM.inst.currentSaveData.enableAnimatedBackground);
				break;
			case LogoState.Half:
				newState = LogoState.Show;
				SM.inst.UpdateMainLogoSpin(3, GM.inst.currentSaveData.enableAnimatedBackground);
				break;
		}

		if (state != newState)
		{
			SM.inst.PlaySFX(SFXType.UI_MAIN_LOGO);
			state = newState;
            // By here state already holds the new value, so the tween only ever targets Half or
            // Show.
            Go.to(transform, .25f, showConfig.position(state == LogoState.Show ? end : new Vector3(start.x, 1.5f, start.z)));
		}
	}

	protected override void TriggerHideEvent()
	{
		LogoState newState = state;

		switch (state)
		{
			case LogoState.Half:
				newState = LogoState.Hide;
				SM.inst.UpdateMainLogoSpin(1, GM.inst.currentSaveData.enableAnimatedBackground);
				break;
			case LogoState.Show:
				newState = LogoState.Half;
				SM.inst.UpdateMainLogoSpin(2, GM.inst.currentSaveData.enableAnimatedBackground);
				break;
		}

		if (state != newState)
		{
			SM.inst.PlaySFX(SFXType.UI_MAIN_LOGO);
			state = newState;
			switch(state){
				case LogoState.Hide:
					Go.to(transform, .25f, showConfig.position(start));
					break;
				case LogoState.Half:
					Go.to(transform, .25f, showConfig.position(new Vector3(start.x, 1.5f, start.z)));
					break;
			}
		}
	}

	public void UpdateText(Language lang, bool force = false)
	{
		foreach (SM.LanguageLogo ll in SM.inst.languageLogos)
		{
			if (ll.lang == lang)
			{

			}
		}
	}

	public override void StopAllListeners()
	{	
		base.StopAllListeners();
		transform.position = start;

		state = LogoState.Hide;
		// Level 0 is sent only here; the Hide state uses 1 elsewhere.
		SM.inst.UpdateMainLogoSpin(0, GM.inst.currentSaveData.enableAnimatedBackground);
	}
}
