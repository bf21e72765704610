using UnityEngine;

/// <summary>
/// Shows a Vector2 field in the inspector as a range slider: x is the low end and y the high end,
/// both kept between min and max.
/// </summary>
public class MinMaxSliderAttribute : PropertyAttribute
{
	public readonly float min;
	public readonly float max;

	public MinMaxSliderAttribute(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}
