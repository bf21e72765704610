// Stand-in for GoKit's Go (global namespace): the list of running tweens, advanced once a frame by
// Time.deltaTime from a hidden MonoBehaviour that lives on a DontDestroyOnLoad object.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	private static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	private static GoKitDriver driver;

	/// <summary>Runs the tween from the next frame on; adding a tween that already runs does nothing.</summary>
	public static void addTween(AbstractGoTween tween)
	{
		if (tween == null || tween.isDone || tweens.Contains(tween))
		{
			return;
		}
		EnsureDriver();
		tweens.Add(tween);
	}

	/// <summary>Makes a tween of the target and runs it.</summary>
	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	internal static void removeTween(AbstractGoTween tween)
	{
		tweens.Remove(tween);
	}

	internal static void Update(float deltaTime)
	{
		// Tweens added during this pass (by handlers) start in the next frame.
		AbstractGoTween[] running = tweens.ToArray();
		foreach (AbstractGoTween tween in running)
		{
			bool done;
			try
			{
				done = tween.update(deltaTime);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				if (!tween.isDone)
				{
					tween.drop();
				}
				done = true;
			}
			if (done)
			{
				tweens.Remove(tween);
			}
		}
	}

	internal static void DriverDestroyed(GoKitDriver destroyed)
	{
		if (driver == destroyed)
		{
			// The engine was torn down: the tweens of that world go with it.
			driver = null;
			tweens.Clear();
		}
	}

	private static void EnsureDriver()
	{
		if (driver != null)
		{
			return;
		}
		GameObject host = new GameObject("GoKit");
		host.hideFlags = HideFlags.HideInHierarchy;
		UnityEngine.Object.DontDestroyOnLoad(host);
		driver = host.AddComponent<GoKitDriver>();
	}
}

/// <summary>Advances the tweens each frame.</summary>
internal sealed class GoKitDriver : MonoBehaviour
{
	private void Update()
	{
		Go.Update(Time.deltaTime);
	}

	private void OnDestroy()
	{
		Go.DriverDestroyed(this);
	}
}
