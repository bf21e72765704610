/*
 * Copies target's world rotation and position, with localOffset added in this object's parent
 * space rather than the target's.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class TransformConstraint : AbstractConstraint {
		public Transform target;
		public Vector3 localOffset;

		public override void UpdateNow() {
			if(target == null) {
				return;
			}

			transform.position = target.position;
			transform.localPosition += localOffset;
			transform.rotation = target.rotation;
		}
	}
}
