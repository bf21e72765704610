/*
 * Keeps this object at the point localOffset in target's local space; SetTarget records the
 * current position as that offset, so switching targets causes no jump.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class PositionConstraint : AbstractConstraint	{
		public Transform target;
		public Vector3 localOffset;
		
		public override void UpdateNow()	{
			if(target == null)
			{
				return;
			}
			
			transform.position = target.position;
			transform.position = target.TransformPoint(localOffset);
		}

		public void SetTarget(Transform newTarget) {
			localOffset = newTarget.InverseTransformPoint(transform.position);
			target = newTarget;
		}
	}
}
