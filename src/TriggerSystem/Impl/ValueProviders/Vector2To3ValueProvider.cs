using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The two-part vector with a zero z part.
	/// </summary>
	[TriggerValue("Vector2To3", "Vector2 to Vector3", TriggerCateogy.General, "({0}) as Vector3")]
	public class Vector2To3ValueProvider : TriggerValue<Vector3>
	{
		[TriggerParam(0, "Vector2")]
		private Vector2 vector
		{
			get { return GetParamValue<Vector2>(0); }
		}

		public override Vector3 GetValue()
		{
			return new Vector3(vector.x, vector.y, 0f);
		}
	}
}
