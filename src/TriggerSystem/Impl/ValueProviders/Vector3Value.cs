using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A three-part vector, for example a world position.
	/// </summary>
	[TriggerValue("Vector3", "Vector3", TriggerCateogy.General, "({0}, {1}, {2})")]
	public class Vector3Value : TriggerValue<Vector3>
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

		[TriggerParam(2, "Z")]
		private float z
		{
			get { return GetParamValue<float>(2); }
		}

		public override Vector3 GetValue()
		{
			// Slots 0, 1 and 2 become x, y and z, in the same order as {0}, {1}, {2} in the
			// display text.
			return new Vector3(x, y, z);
		}
	}
}
