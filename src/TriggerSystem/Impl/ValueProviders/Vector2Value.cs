using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A two-part vector, for example a screen position.
	/// </summary>
	[TriggerValue("Vector2", "Vector2", TriggerCateogy.General, "({0}, {1})")]
	public class Vector2Value : TriggerValue<Vector2>
	{
		[TriggerParam(0, "X")]
		private float x
		{
			get { return GetParamValue<float>(0); }
		}

		[TriggerParam(1, "Y")]
		private float y
		{
			get { return GetParamValue<float>(1); }
		}

		public override Vector2 GetValue()
		{
			// Slots 0 and 1 become x and y, matching {0} and {1} in the display text.
			return new Vector2(x, y);
		}
	}
}
