// Stand-in for GoKit's GoTweenChain (global namespace): tweens run one after another, the chain completing
// after the last one; it waits, paused, until play().
using System.Collections.Generic;

public class GoTweenChain : AbstractGoTween
{
	private readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
	private int current;

	public GoTweenChain()
	{
		state = GoTweenState.Paused;
	}

	/// <summary>Adds a tween to run after the ones already appended; the chain runs it, not Go.</summary>
	public GoTweenChain append(AbstractGoTween tween)
	{
		if (tween != null && tween != this)
		{
			Go.removeTween(tween);
			items.Add(tween);
			duration += tween.duration;
		}
		return this;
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
		totalElapsedTime += deltaTime;
		float remaining = deltaTime;
		while (current < items.Count)
		{
			AbstractGoTween item = items[current];
			if (!item.update(remaining))
			{
				return false;
			}
			// The time the finished tween did not use goes to the next one.
			remaining = item.state == GoTweenState.Complete ? item.leftoverTime : remaining;
			current++;
		}
		markComplete(remaining);
		return true;
	}
}
