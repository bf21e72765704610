// Stand-in for GoKit's tween properties (global namespace): each one moves one value of the tween's target from
// where it stands when the tween starts to its end value (absolute, or added to the start when relative).
using System;
using System.Reflection;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	protected bool _isRelative;

	protected AbstractTweenProperty(bool isRelative)
	{
		_isRelative = isRelative;
	}

	public bool isRelative
	{
		get { return _isRelative; }
	}

	/// <summary>Reads the start value from the target; called once, when the tween starts running.</summary>
	internal abstract void prepareForUse(object target);

	/// <summary>Sets the value for an eased progress: 0 is the start value, 1 the end value (beyond for overshoots).</summary>
	internal abstract void tick(float factor);

	internal static Transform TransformOf(object target)
	{
		Transform transform = target as Transform;
		if (transform != null)
		{
			return transform;
		}
		Component component = target as Component;
		if (component != null)
		{
			return component.transform;
		}
		GameObject gameObject = target as GameObject;
		if (gameObject != null)
		{
			return gameObject.transform;
		}
		throw new ArgumentException("GoKit: this tween property needs a Transform, Component or GameObject target, not " + (target == null ? "null" : target.GetType().FullName));
	}
}

public sealed class PositionTweenProperty : AbstractTweenProperty
{
	private readonly Vector3 endValue;
	private readonly bool useLocalPosition;
	private Transform target;
	private Vector3 from;
	private Vector3 to;

	public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false) : base(isRelative)
	{
		this.endValue = endValue;
		this.useLocalPosition = useLocalPosition;
	}

	internal override void prepareForUse(object target)
	{
		this.target = TransformOf(target);
		from = useLocalPosition ? this.target.localPosition : this.target.position;
		to = _isRelative ? from + endValue : endValue;
	}

	internal override void tick(float factor)
	{
		Vector3 value = Vector3.LerpUnclamped(from, to, factor);
		if (useLocalPosition)
		{
			target.localPosition = value;
		}
		else
		{
			target.position = value;
		}
	}
}

public sealed class EulerAnglesTweenProperty : AbstractTweenProperty
{
	private readonly Vector3 endValue;
	private readonly bool useLocalEulers;
	private Transform target;
	private Vector3 from;
	private Vector3 to;

	public EulerAnglesTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalEulers = false) : base(isRelative)
	{
		this.endValue = endValue;
		this.useLocalEulers = useLocalEulers;
	}

	internal override void prepareForUse(object target)
	{
		this.target = TransformOf(target);
		from = useLocalEulers ? this.target.localEulerAngles : this.target.eulerAngles;
		to = _isRelative ? from + endValue : endValue;
	}

	internal override void tick(float factor)
	{
		// The angles are interpolated as numbers, so 350 to 10 turns the long way round.
		Vector3 value = Vector3.LerpUnclamped(from, to, factor);
		if (useLocalEulers)
		{
			target.localEulerAngles = value;
		}
		else
		{
			target.eulerAngles = value;
		}
	}
}

/// <summary>Tweens transform.localScale.</summary>
internal sealed class ScaleTweenProperty : AbstractTweenProperty
{
	private readonly Vector3 endValue;
	private Transform target;
	private Vector3 from;
	private Vector3 to;

	public ScaleTweenProperty(Vector3 endValue, bool isRelative) : base(isRelative)
	{
		this.endValue = endValue;
	}

	internal override void prepareForUse(object target)
	{
		this.target = TransformOf(target);
		from = this.target.localScale;
		to = _isRelative ? from + endValue : endValue;
	}

	internal override void tick(float factor)
	{
		target.localScale = Vector3.LerpUnclamped(from, to, factor);
	}
}

/// <summary>A property or field of the target, found by name and of the given type, read and written by reflection.</summary>
internal sealed class MemberAccessor
{
	private readonly object target;
	private readonly PropertyInfo property;
	private readonly FieldInfo field;

	public MemberAccessor(object target, string name, Type valueType)
	{
		if (target == null)
		{
			throw new ArgumentNullException("target", "GoKit: a tween of '" + name + "' has no target");
		}
		this.target = target;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// The most derived declaration wins, so a property hidden with 'new' is not ambiguous.
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			PropertyInfo p = type.GetProperty(name, flags);
			if (p != null && p.PropertyType == valueType && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
			{
				property = p;
				return;
			}
			FieldInfo f = type.GetField(name, flags);
			if (f != null && f.FieldType == valueType && !f.IsInitOnly)
			{
				field = f;
				return;
			}
		}
		throw new ArgumentException("GoKit: " + target.GetType().FullName + " has no writable " + valueType.Name + " property or field named '" + name + "'");
	}

	public object Get()
	{
		return property != null ? property.GetValue(target, null) : field.GetValue(target);
	}

	public void Set(object value)
	{
		if (property != null)
		{
			property.SetValue(target, value, null);
		}
		else
		{
			field.SetValue(target, value);
		}
	}
}

/// <summary>Tweens a float property or field named by string.</summary>
internal sealed class FloatTweenProperty : AbstractTweenProperty
{
	private readonly string propertyName;
	private readonly float endValue;
	private MemberAccessor accessor;
	private float from;
	private float to;

	public FloatTweenProperty(string propertyName, float endValue, bool isRelative) : base(isRelative)
	{
		this.propertyName = propertyName;
		this.endValue = endValue;
	}

	internal override void prepareForUse(object target)
	{
		accessor = new MemberAccessor(target, propertyName, typeof(float));
		from = (float)accessor.Get();
		to = _isRelative ? from + endValue : endValue;
	}

	internal override void tick(float factor)
	{
		accessor.Set(from + (to - from) * factor);
	}
}

/// <summary>Tweens a Color property or field named by string.</summary>
internal sealed class ColorTweenProperty : AbstractTweenProperty
{
	private readonly string propertyName;
	private readonly Color endValue;
	private MemberAccessor accessor;
	private Color from;
	private Color to;

	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative) : base(isRelative)
	{
		this.propertyName = propertyName;
		this.endValue = endValue;
	}

	internal override void prepareForUse(object target)
	{
		accessor = new MemberAccessor(target, propertyName, typeof(Color));
		from = (Color)accessor.Get();
		to = _isRelative ? from + endValue : endValue;
	}

	internal override void tick(float factor)
	{
		accessor.Set(new Color(
			from.r + (to.r - from.r) * factor,
			from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor,
			from.a + (to.a - from.a) * factor));
	}
}

/// <summary>Tweens a Vector3 property or field named by string.</summary>
internal sealed class Vector3TweenProperty : AbstractTweenProperty
{
	private readonly string propertyName;
	private readonly Vector3 endValue;
	private MemberAccessor accessor;
	private Vector3 from;
	private Vector3 to;

	public Vector3TweenProperty(string propertyName, Vector3 endValue, bool isRelative) : base(isRelative)
	{
		this.propertyName = propertyName;
		this.endValue = endValue;
	}

	internal override void prepareForUse(object target)
	{
		accessor = new MemberAccessor(target, propertyName, typeof(Vector3));
		from = (Vector3)accessor.Get();
		to = _isRelative ? from + endValue : endValue;
	}

	internal override void tick(float factor)
	{
		accessor.Set(Vector3.LerpUnclamped(from, to, factor));
	}
}
