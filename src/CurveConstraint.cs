/*
 * Puts this object at curvePosition on curveTarget's uniform poly curve, building that curve first
 * if missing, then adds localOffset to the local position.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class CurveConstraint : AbstractConstraint {
		public NURBSplineComponent curveTarget;
		[Range(0f, 1f)]
		public float curvePosition;
		public Vector3 localOffset;

		public override void UpdateNow() {
			if(curveTarget == null) {
				return;
			}
			
			if(curveTarget.uniformPolyCurve == null) {
				curveTarget.Resample();
			}
			
			transform.position = curveTarget.uniformPolyCurve.Evaluate(curvePosition);
			transform.localPosition += localOffset;
		}
	}
}
