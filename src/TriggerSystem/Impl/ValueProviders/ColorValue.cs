using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A color from red, green, blue and alpha parts between 0 and 1.
	/// </summary>
	[TriggerValue("Color", "Color", TriggerCateogy.General, "color ({0}, {1}, {2}, {3})")]
	public class ColorValue : TriggerValue<Color>
	{
		[TriggerParam(0, "Red")]
		private float red
		{
			get { return GetParamValue<float>(0); }
		}

		[TriggerParam(1, "Green")]
		private float green
		{
			get { return GetParamValue<float>(1); }
		}

		[TriggerParam(2, "Blue")]
		private float blue
		{
			get { return GetParamValue<float>(2); }
		}

		[TriggerParam(3, "Alpha")]
		private float alpha
		{
			get { return GetParamValue<float>(3); }
		}

		public override Color GetValue()
		{
			// The parts are not clamped here. Their order Red, Green, Blue, Alpha matches {0} to
			// {3} in the description.
			return new Color(red, green, blue, alpha);
		}
	}
}
