// Stand-in for the GoKit tween library: the runner that advances every live tween once per frame,
// after the behaviours' Update, by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static bool subscribed;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (!subscribed)
		{
			EngineHost.afterUpdate += Update;
			subscribed = true;
		}
		if (!tweens.Contains(tween))
		{
			tweens.Add(tween);
		}
	}

	public static void killAllTweensWithTarget(object target)
	{
		tweens.RemoveAll(t => t.Kill(target));
	}

	static void Update()
	{
		float dt = Time.deltaTime;
		tweens.RemoveAll(t => t.Advance(dt));
	}
}
