/*
 * Turns this object toward lookatTarget plus targetOffset with upVector as up; when selected in
 * the editor, it draws a line and an orange sphere at that point.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class LookatConstriant : AbstractConstraint	{
		public Transform lookatTarget;
		public Vector3 targetOffset;
		public bool constrainX = true;
		public Vector3 upVector = Vector3.up;

		public override void UpdateNow() 	{
			if(lookatTarget == null)
			{
				return;
			}
			Vector3 p = lookatTarget.position + targetOffset;
			// With constrainX off, the aim point takes this object's height, so the aim stays
			// level.
			if(!constrainX) {
				p.y = transform.position.y;
			}
			transform.LookAt(p, upVector);
		}

		private void OnDrawGizmosSelected() {
			if(lookatTarget == null) {
				return;
			}
			
			Vector3 p = lookatTarget.position + targetOffset;
			Gizmos.color = new Color(1f, 1f, 1f, 0.4f);
			Gizmos.DrawLine(transform.position, p);
			Gizmos.color = new Color(1f, 0.7f, 0f);//orange
			Gizmos.DrawSphere(p, 0.07f);
		}
	}
}
