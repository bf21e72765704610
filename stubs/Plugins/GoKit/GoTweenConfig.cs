// Stand-in for GoKit's GoTweenConfig (global namespace): the properties a tween moves and its ease, gathered
// before the tween is made.
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
	private readonly List<AbstractTweenProperty> _tweenProperties = new List<AbstractTweenProperty>();

	/// <summary>The curve of the tweens made from this config.</summary>
	public GoEaseType easeType = GoEaseType.Linear;

	internal List<AbstractTweenProperty> tweenProperties
	{
		get { return _tweenProperties; }
	}

	/// <summary>Tweens a float property or field of the target, found by name.</summary>
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		return addTweenProperty(new FloatTweenProperty(propertyName, endValue, isRelative));
	}

	/// <summary>Tweens a Color property or field of the target, found by name.</summary>
	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
	{
		return addTweenProperty(new ColorTweenProperty(propertyName, endValue, isRelative));
	}

	/// <summary>Tweens a Vector3 property or field of the target, found by name.</summary>
	public GoTweenConfig vector3Prop(string propertyName, Vector3 endValue, bool isRelative = false)
	{
		return addTweenProperty(new Vector3TweenProperty(propertyName, endValue, isRelative));
	}

	public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProp)
	{
		if (tweenProp != null && !_tweenProperties.Contains(tweenProp))
		{
			_tweenProperties.Add(tweenProp);
		}
		return this;
	}
}
