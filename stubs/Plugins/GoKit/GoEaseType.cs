// Stand-in for GoKit's GoEaseType, GoTweenState and GoTweenUtils (global namespace): the easing curves a tween
// can use, the states of a tween, and the ease function for a curve, written here as the usual easing equations.
using System;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	QuadIn,
	QuadOut,
	CubicIn,
	CubicOut,
	ExpoIn,
	ExpoOut,
	ExpoInOut,
	CircIn,
	CircOut,
	BackInOut,
	BounceIn,
	BounceOut
}

public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}

public static class GoTweenUtils
{
	/// <summary>
	/// The ease function for a curve. Its arguments are (elapsed time, start value, change in value, duration);
	/// it returns the start value at time 0 and start plus change at the duration.
	/// </summary>
	public static Func<float, float, float, float, float> easeFunctionForType(GoEaseType easeType)
	{
		switch (easeType)
		{
			case GoEaseType.QuadIn:
				return QuadIn;
			case GoEaseType.QuadOut:
				return QuadOut;
			case GoEaseType.CubicIn:
				return CubicIn;
			case GoEaseType.CubicOut:
				return CubicOut;
			case GoEaseType.ExpoIn:
				return ExpoIn;
			case GoEaseType.ExpoOut:
				return ExpoOut;
			case GoEaseType.ExpoInOut:
				return ExpoInOut;
			case GoEaseType.CircIn:
				return CircIn;
			case GoEaseType.CircOut:
				return CircOut;
			case GoEaseType.BackInOut:
				return BackInOut;
			case GoEaseType.BounceIn:
				return BounceIn;
			case GoEaseType.BounceOut:
				return BounceOut;
			default:
				return Linear;
		}
	}

	private static float Linear(float t, float b, float c, float d)
	{
		return d <= 0f ? b + c : c * t / d + b;
	}

	private static float QuadIn(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		return c * u * u + b;
	}

	private static float QuadOut(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		return -c * u * (u - 2f) + b;
	}

	private static float CubicIn(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		return c * u * u * u + b;
	}

	private static float CubicOut(float t, float b, float c, float d)
	{
		float u = Progress(t, d) - 1f;
		return c * (u * u * u + 1f) + b;
	}

	private static float ExpoIn(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		return u <= 0f ? b : c * (float)Math.Pow(2.0, 10.0 * (u - 1f)) + b;
	}

	private static float ExpoOut(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		return u >= 1f ? b + c : c * (1f - (float)Math.Pow(2.0, -10.0 * u)) + b;
	}

	private static float ExpoInOut(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		if (u <= 0f)
		{
			return b;
		}
		if (u >= 1f)
		{
			return b + c;
		}
		if (u < 0.5f)
		{
			return c * 0.5f * (float)Math.Pow(2.0, 20.0 * u - 10.0) + b;
		}
		return c * 0.5f * (2f - (float)Math.Pow(2.0, -20.0 * u + 10.0)) + b;
	}

	private static float CircIn(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		return -c * ((float)Math.Sqrt(Math.Max(0f, 1f - u * u)) - 1f) + b;
	}

	private static float CircOut(float t, float b, float c, float d)
	{
		float u = Progress(t, d) - 1f;
		return c * (float)Math.Sqrt(Math.Max(0f, 1f - u * u)) + b;
	}

	private static float BackInOut(float t, float b, float c, float d)
	{
		// Overshoot of about 10% on each side.
		const float s = 1.70158f * 1.525f;
		float u = Progress(t, d) * 2f;
		if (u < 1f)
		{
			return c * 0.5f * (u * u * ((s + 1f) * u - s)) + b;
		}
		u -= 2f;
		return c * 0.5f * (u * u * ((s + 1f) * u + s) + 2f) + b;
	}

	private static float BounceOut(float t, float b, float c, float d)
	{
		float u = Progress(t, d);
		const float k = 7.5625f;
		float v;
		if (u < 1f / 2.75f)
		{
			v = k * u * u;
		}
		else if (u < 2f / 2.75f)
		{
			u -= 1.5f / 2.75f;
			v = k * u * u + 0.75f;
		}
		else if (u < 2.5f / 2.75f)
		{
			u -= 2.25f / 2.75f;
			v = k * u * u + 0.9375f;
		}
		else
		{
			u -= 2.625f / 2.75f;
			v = k * u * u + 0.984375f;
		}
		return c * v + b;
	}

	private static float BounceIn(float t, float b, float c, float d)
	{
		return c - BounceOut(d - t, 0f, c, d) + b;
	}

	/// <summary>Elapsed time as a fraction of the duration, kept within 0..1.</summary>
	private static float Progress(float t, float d)
	{
		if (d <= 0f)
		{
			return 1f;
		}
		return Mathf.Clamp01(t / d);
	}
}
