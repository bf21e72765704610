/*
 * Copies sourceCamera's settings onto this object's camera on each constraint update, when a
 * source is set.
 */
using UnityEngine;

namespace RalveZa {
	[RequireComponent(typeof(Camera))] [ExecuteInEditMode]
	public class CameraConstraint : AbstractConstraint {
		public Camera sourceCamera;

		public override void UpdateNow() {
			if(sourceCamera == null) {
				return;
			}
			
			camera.CopyFrom(sourceCamera);
		}
	}
}
