using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The world position of a screen point (z is the distance from the camera) as seen through the
	/// camera.
	/// </summary>
	[TriggerValue("ScreenToWorldPoint", "Screen to world point", TriggerCateogy.Camera, "world point of ({1}) seen by ({0})")]
	public class ScreenToWorldPointValueProvider : TriggerValue<Vector3>
	{
		[TriggerParam(0, "Camera")]
		private Camera viewCamera
		{
			get { return GetParamValue<Camera>(0); }
		}

		[TriggerParam(1, "Screen point")]
		private Vector3 screenPoint
		{
			get { return GetParamValue<Vector3>(1); }
		}

		public override Vector3 GetValue()
		{
			return viewCamera.ScreenToWorldPoint(screenPoint);
		}
	}
}
