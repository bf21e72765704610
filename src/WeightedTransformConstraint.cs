/*
 * Places this object between target1 and target2 by weight, interpolating position linearly and
 * rotation with Quaternion.Lerp; weight 0 matches target1, 1 matches target2.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class WeightedTransformConstraint : AbstractConstraint {
		public Transform target1;
		public Transform target2;
		[Range(0f, 1f)]
		public float weight;

		public override void UpdateNow() {
			if(target1 == null || target2 == null) {
				return;
			}
			
			transform.position = Vector3.Lerp(target1.position, target2.position, weight);
			transform.rotation = Quaternion.Lerp(target1.rotation, target2.rotation, weight);
		}
	}
}
