// Stand-in for the GoKit tween library: the builder that lists what a tween moves, its ease and delay.
// Serializable, so a scene can hold one in a behaviour's field (LogoContainer's configs).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal float delay;

	public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProp)
	{
		tweenProperties.Add(tweenProp);
		return this;
	}

	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
	{
		return addTweenProperty(new ScaleTweenProperty(endValue, isRelative));
	}

	public GoTweenConfig scale(float endValue, bool isRelative = false)
	{
		return scale(new Vector3(endValue, endValue, endValue), isRelative);
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		return addTweenProperty(new PositionTweenProperty(endValue, isRelative));
	}

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		return addTweenProperty(new PositionTweenProperty(endValue, isRelative, true));
	}

	public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false)
	{
		return addTweenProperty(new EulerAnglesTweenProperty(endValue, isRelative));
	}

	public GoTweenConfig anchoredPosition(Vector2 endValue, bool isRelative = false)
	{
		return addTweenProperty(new AnchoredPositionTweenProperty(endValue, isRelative));
	}

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		return addTweenProperty(new FloatTweenProperty(propertyName, endValue, isRelative));
	}

	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
	{
		return addTweenProperty(new ColorTweenProperty(propertyName, endValue, isRelative));
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}
}
