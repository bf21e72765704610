// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenHeight, TweenColor): they run over frames from Update, apply their value, and call onFinished at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 (or back) over duration seconds of Time.deltaTime after delay seconds, eases it
/// by method (then by animationCurve when one is set) and hands it to the tween. A Once tween stops at the end,
/// disables itself and runs onFinished; Loop starts over; PingPong turns round.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>
	/// The way a tween plays: Reverse -1, Toggle 0, Forward 1. NGUI uses AnimationOrTween.Direction here,
	/// but that enum is in the game's assembly, which this one cannot see; so this value compares equal to
	/// any enum value with the same number (the game compares it with AnimationOrTween.Direction.Forward).
	/// </summary>
	public struct PlayDirection : IEquatable<PlayDirection>
	{
		public static readonly PlayDirection Reverse = new PlayDirection(-1);
		public static readonly PlayDirection Toggle = new PlayDirection(0);
		public static readonly PlayDirection Forward = new PlayDirection(1);

		private readonly int mValue;

		private PlayDirection(int value)
		{
			mValue = value;
		}

		public static bool operator ==(PlayDirection a, PlayDirection b)
		{
			return a.mValue == b.mValue;
		}

		public static bool operator !=(PlayDirection a, PlayDirection b)
		{
			return a.mValue != b.mValue;
		}

		public static bool operator ==(PlayDirection a, Enum b)
		{
			return b != null && a.mValue == Convert.ToInt32(b);
		}

		public static bool operator !=(PlayDirection a, Enum b)
		{
			return !(a == b);
		}

		public static bool operator ==(Enum a, PlayDirection b)
		{
			return b == a;
		}

		public static bool operator !=(Enum a, PlayDirection b)
		{
			return !(b == a);
		}

		public static explicit operator int(PlayDirection direction)
		{
			return direction.mValue;
		}

		public bool Equals(PlayDirection other)
		{
			return mValue == other.mValue;
		}

		public override bool Equals(object obj)
		{
			if (obj is PlayDirection)
			{
				return Equals((PlayDirection)obj);
			}
			return obj is Enum && this == (Enum)obj;
		}

		public override int GetHashCode()
		{
			return mValue;
		}

		public override string ToString()
		{
			return mValue < 0 ? "Reverse" : mValue > 0 ? "Forward" : "Toggle";
		}
	}

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private float mDirection = 1f;
	private bool mStarted;
	private float mDelayLeft;

	/// <summary>How far the tween is, 0 to 1, before easing.</summary>
	public float tweenFactor
	{
		get
		{
			return mFactor;
		}
		set
		{
			mFactor = Mathf.Clamp01(value);
		}
	}

	public PlayDirection direction
	{
		get
		{
			return mDirection < 0f ? PlayDirection.Reverse : PlayDirection.Forward;
		}
	}

	private float amountPerDelta
	{
		get
		{
			return (duration > 0f ? 1f / duration : 1000f) * mDirection;
		}
	}

	protected virtual void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
			{
				return;
			}
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
			else if (mFactor < 0f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	private void Finish()
	{
		UITweener before = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = before;
	}

	/// <summary>Eases the factor and applies the tween's value for it.</summary>
	private void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * Mathf.PI * val);
				break;
			case Method.EaseInOut:
				val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);
				break;
			case Method.BounceIn:
				val = 1f - Bounce(1f - val);
				break;
			case Method.BounceOut:
				val = Bounce(val);
				break;
		}
		if (animationCurve != null)
		{
			val = animationCurve.Evaluate(val);
		}
		OnUpdate(val, isFinished);
	}

	/// <summary>A ball dropped from 1 to 0 bouncing three times: 0 at the start, 1 at the end.</summary>
	private static float Bounce(float val)
	{
		if (val < 1f / 2.75f)
		{
			return 7.5625f * val * val;
		}
		if (val < 2f / 2.75f)
		{
			val -= 1.5f / 2.75f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 2.5f / 2.75f)
		{
			val -= 2.25f / 2.75f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 2.625f / 2.75f;
		return 7.5625f * val * val + 0.984375f;
	}

	/// <summary>Applies the tween's value for the eased factor.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Plays on from where the tween is, towards the end (forward) or the start.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Puts the tween back at the start of its current direction and applies that value.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void AddOnFinished(EventDelegate del)
	{
		EventDelegate.Add(onFinished, del);
	}

	/// <summary>Gets or adds the tween on the object and starts it forward from the beginning, once.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

/// <summary>Tweens the alpha of the widget or panel on the object (or, without one, below it).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIRect mRect;

	private UIRect cachedRect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();
				if (mRect == null)
				{
					mRect = GetComponentInChildren<UIRect>();
				}
			}
			return mRect;
		}
	}

	public float value
	{
		get
		{
			return cachedRect != null ? cachedRect.alpha : 1f;
		}
		set
		{
			if (cachedRect != null)
			{
				cachedRect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

/// <summary>Tweens the object's local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get
		{
			return transform.localScale;
		}
		set
		{
			transform.localScale = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return comp;
	}
}

/// <summary>Tweens the object's local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get
		{
			return transform.localPosition;
		}
		set
		{
			transform.localPosition = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return comp;
	}
}

/// <summary>Tweens the height of the widget on the object.</summary>
public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	private UIWidget mWidget;

	public UIWidget cachedWidget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
			}
			return mWidget;
		}
	}

	public int value
	{
		get
		{
			return cachedWidget != null ? cachedWidget.height : 0;
		}
		set
		{
			if (cachedWidget != null)
			{
				cachedWidget.height = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
		comp.from = widget.height;
		comp.to = height;
		return comp;
	}
}

/// <summary>Tweens the colour of the widget on the object (or, without one, below it).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private UIWidget mWidget;

	private UIWidget cachedWidget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
				if (mWidget == null)
				{
					mWidget = GetComponentInChildren<UIWidget>();
				}
			}
			return mWidget;
		}
	}

	public Color value
	{
		get
		{
			return cachedWidget != null ? cachedWidget.color : Color.white;
		}
		set
		{
			if (cachedWidget != null)
			{
				cachedWidget.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return comp;
	}
}
