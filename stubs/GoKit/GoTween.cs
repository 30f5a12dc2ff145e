// Stand-in for the GoKit tween library: a tween, and a chain that plays tweens one after another.
using System.Collections.Generic;

public abstract class AbstractGoTween
{
	// Moves time on by dt seconds; true once the tween is over (finished, or its target destroyed).
	internal abstract bool Advance(float dt);

	// Drops whatever moves this target; true if nothing is left to play.
	internal abstract bool Kill(object target);

	public void play()
	{
		Go.addTween(this);
	}
}

public class GoTween : AbstractGoTween
{
	readonly object target;
	readonly float duration;
	readonly float delay;
	readonly GoEaseType easeType;
	readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	float elapsed;
	bool started;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		delay = config.delay;
		easeType = config.easeType;
		foreach (AbstractTweenProperty property in config.tweenProperties)
		{
			properties.Add(property.Copy());
		}
	}

	internal override bool Advance(float dt)
	{
		UnityEngine.Object unityTarget = target as UnityEngine.Object;
		if (target is UnityEngine.Object && unityTarget == null)
		{
			return true;
		}
		elapsed += dt;
		if (elapsed < delay)
		{
			return false;
		}
		if (!started)
		{
			started = true;
			properties.RemoveAll(p => !p.Prepare(target));
		}
		float t = duration > 0f ? (elapsed - delay) / duration : 1f;
		float eased = t >= 1f ? 1f : GoEase.Evaluate(easeType, t);
		foreach (AbstractTweenProperty property in properties)
		{
			property.Apply(target, eased);
		}
		return t >= 1f;
	}

	internal override bool Kill(object target)
	{
		return ReferenceEquals(this.target, target);
	}
}

public class GoTweenChain : AbstractGoTween
{
	readonly List<GoTween> queue = new List<GoTween>();

	public GoTweenChain append(GoTween tween)
	{
		queue.Add(tween);
		return this;
	}

	internal override bool Advance(float dt)
	{
		if (queue.Count > 0 && queue[0].Advance(dt))
		{
			queue.RemoveAt(0);
		}
		return queue.Count == 0;
	}

	internal override bool Kill(object target)
	{
		queue.RemoveAll(t => t.Kill(target));
		return queue.Count == 0;
	}
}
