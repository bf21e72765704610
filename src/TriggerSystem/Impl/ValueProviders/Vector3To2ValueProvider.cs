using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The x and y parts of a three-part vector.
	/// </summary>
	[TriggerValue("Vector3To2", "Vector3 to Vector2", TriggerCateogy.General, "({0}) as Vector2")]
	public class Vector3To2ValueProvider : TriggerValue<Vector2>
	{
		[TriggerParam(0, "Vector3")]
		private Vector3 vector
		{
			get { return GetParamValue<Vector3>(0); }
		}

		public override Vector2 GetValue()
		{
			return new Vector2(vector.x, vector.y);
		}
	}
}
