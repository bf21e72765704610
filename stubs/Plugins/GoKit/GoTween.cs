// Stand-in for GoKit's AbstractGoTween and GoTween (global namespace): a tween moves its properties on a target
// from their start values to their end values over a duration, frame by frame, then completes and calls its
// handler.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGoTween
{
	private Action<AbstractGoTween> onCompleteHandler;

	public GoTweenState state { get; protected set; }

	/// <summary>Seconds from start to end.</summary>
	public float duration { get; protected set; }

	/// <summary>Seconds run so far.</summary>
	public float totalElapsedTime { get; protected set; }

	/// <summary>Seconds of the last update that were left over after the tween completed.</summary>
	internal float leftoverTime { get; private set; }

	internal bool isDone
	{
		get { return state == GoTweenState.Complete || state == GoTweenState.Destroyed; }
	}

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		onCompleteHandler = onComplete;
	}

	/// <summary>For a coroutine to yield: ends in the frame the tween completes (or is dropped).</summary>
	public IEnumerator waitForCompletion()
	{
		while (!isDone)
		{
			yield return null;
		}
	}

	/// <summary>Runs the tween (again after a pause) from the frame loop.</summary>
	public void play()
	{
		if (isDone)
		{
			return;
		}
		state = GoTweenState.Running;
		Go.addTween(this);
	}

	/// <summary>Advances the tween; true once it is complete or dropped.</summary>
	internal abstract bool update(float deltaTime);

	/// <summary>Drops the tween without completing it.</summary>
	internal void drop()
	{
		state = GoTweenState.Destroyed;
	}

	protected void markComplete(float leftover)
	{
		leftoverTime = leftover > 0f ? leftover : 0f;
		state = GoTweenState.Complete;
		if (onCompleteHandler != null)
		{
			onCompleteHandler(this);
		}
	}
}

public class GoTween : AbstractGoTween
{
	private readonly List<AbstractTweenProperty> properties;
	private bool prepared;

	/// <summary>The curve the tween follows; starts as the config's.</summary>
	public GoEaseType easeType;

	public object target { get; private set; }

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
	{
		this.target = target;
		this.duration = duration < 0f ? 0f : duration;
		if (config == null)
		{
			config = new GoTweenConfig();
		}
		properties = new List<AbstractTweenProperty>(config.tweenProperties);
		easeType = config.easeType;
		state = GoTweenState.Running;
		if (onComplete != null)
		{
			setOnCompleteHandler(onComplete);
		}
	}

	internal override bool update(float deltaTime)
	{
		if (isDone)
		{
			return true;
		}
		if (state == GoTweenState.Paused)
		{
			return false;
		}
		if (IsDestroyedUnityObject(target))
		{
			// The target is gone, so the tween stops where it is and never completes.
			drop();
			return true;
		}
		if (!prepared)
		{
			prepared = true;
			foreach (AbstractTweenProperty property in properties)
			{
				property.prepareForUse(target);
			}
		}

		totalElapsedTime += deltaTime;
		bool finished = totalElapsedTime >= duration;
		float factor = finished ? 1f : GoTweenUtils.easeFunctionForType(easeType)(totalElapsedTime, 0f, 1f, duration);
		foreach (AbstractTweenProperty property in properties)
		{
			property.tick(factor);
		}
		if (finished)
		{
			markComplete(totalElapsedTime - duration);
			return true;
		}
		return false;
	}

	private static bool IsDestroyedUnityObject(object value)
	{
		UnityEngine.Object unityObject = value as UnityEngine.Object;
		return !ReferenceEquals(unityObject, null) && unityObject == null;
	}
}
