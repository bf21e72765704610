using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// The match camera's state that the camera logic components read and change in turn each
	/// frame; MatchCameraView.ApplyState puts it on the shot camera.
	/// </summary>
	public class CameraStateVO
	{
		public Vector3 position;
		public Quaternion rotation;
		/// <summary>
		/// The point on the map the camera looks at.
		/// </summary>
		public Vector3 focalPoint;
		public float zoomPercentage;
		public float fov;
		public float aperture;
	}
}
