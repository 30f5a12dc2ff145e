// Stand-in for the GoKit tween library: the ease curves a tween can follow, and their formulas.
using System;

public enum GoEaseType
{
	Linear,
	QuadIn,
	QuadOut,
	BackOut,
	BounceOut,
	ElasticOut
}

internal static class GoEase
{
	const float BackOvershoot = 1.70158f;
	const float ElasticPeriod = 0.3f;

	// t runs from 0 to 1; the result is 0 at t = 0 and 1 at t = 1.
	public static float Evaluate(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.QuadIn:
				return t * t;
			case GoEaseType.QuadOut:
				return t * (2f - t);
			case GoEaseType.BackOut:
			{
				float u = t - 1f;
				return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f;
			}
			case GoEaseType.BounceOut:
				return BounceOut(t);
			case GoEaseType.ElasticOut:
			{
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - ElasticPeriod / 4f) * 2 * Math.PI / ElasticPeriod)) + 1f;
			}
			default:
				return t;
		}
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
