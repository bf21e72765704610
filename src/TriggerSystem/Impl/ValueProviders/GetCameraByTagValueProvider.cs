using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The camera on the game object carrying the tag, or null when no such object or camera
	/// exists.
	/// </summary>
	[TriggerValue("GetCameraByTag", "Camera by tag", TriggerCateogy.Camera, "camera tagged ({0})")]
	public class GetCameraByTagValueProvider : TriggerValue<Camera>
	{
		[TriggerParam(0, "Tag")]
		private string cameraTag
		{
			get { return GetParamValue<string>(0); }
		}

		public override Camera GetValue()
		{
			GameObject cameraObject = GameObject.FindWithTag(cameraTag);
			if (cameraObject == null)
			{
				Logger.Warn("No camera object with tag '" + cameraTag + "'.");
				return null;
			}

			return cameraObject.GetComponent<Camera>();
		}
	}
}
