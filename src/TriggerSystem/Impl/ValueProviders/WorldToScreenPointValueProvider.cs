using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The screen position of a world point as seen through the camera.
	/// </summary>
	[TriggerValue("WorldToScreenPoint", "World to screen point", TriggerCateogy.Camera, "screen point of ({1}) seen by ({0})")]
	public class WorldToScreenPointValueProvider : TriggerValue<Vector3>
	{
		[TriggerParam(0, "Camera")]
		private Camera viewCamera
		{
			get { return GetParamValue<Camera>(0); }
		}

		[TriggerParam(1, "World point")]
		private Vector3 worldPoint
		{
			get { return GetParamValue<Vector3>(1); }
		}

		public override Vector3 GetValue()
		{
			return viewCamera.WorldToScreenPoint(worldPoint);
		}
	}
}
