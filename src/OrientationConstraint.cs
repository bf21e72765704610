/*
 * Copies target's world rotation onto this object on each constraint update, when a target is set.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class OrientationConstraint : AbstractConstraint	{
		public Transform target;

		public override void UpdateNow()	{
			if(target == null) {
				return;
			}
			
			transform.rotation = target.rotation;
		}
	}
}
