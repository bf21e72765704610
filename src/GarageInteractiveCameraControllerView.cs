/*
 * Moves a CurveConstraint's position along its curve from horizontal drags, keeping it within
 * curvePortion. Drag deltas add to a velocity; on release, that velocity decays along a falloff
 * curve over releaseFalloffTime. Every managed update also pulls the position toward
 * curvePositionTarget with a force that grows with the square of the distance, and both forces are
 * divided by the curve length.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.signal.impl;

namespace RalveZa
{
	[RequireComponent(typeof(CurveConstraint))]
	public class GarageInteractiveCameraControllerView : View, IManagedOrderUpdatable
	{

		public CurveConstraint curveConstraint;

		/* Movement */

		[Header("Movement")]
		public bool invertDirection = false;
		[Range(0f, 5f)]
		public float dragPower = 5f;
		[Range(0f, 5f)]
		public float maxVelocity = 5f;
		[Range(0f, 2f)]
		public float friction = 2f;

		[MinMaxSlider(0f, 1f)]
		public Vector2 curvePortion;

		[Header("Release")]
		[Range(0f, 5f)]
		public float releaseFalloffTime = 0.4f;
		public AnimationCurve releaseVelocityFalloffCurve;

		[Header("Curve Target Movement")]
		[Range(0f, 1f)]
		public float curvePositionTarget = 0.5f;
		[Range(0f, 10f)]
		public float moveToTargetTension = 4f;

		private bool isDragging;
		private float currentVelocity;

		private bool dragEnded;
		private float releaseVelocity;
		private float timePassedSinceRelease;

		public bool managedUpdateEnabled { get { return true; } }


		public void OnDragStart(Vector2 startPos, Vector2 dragDelta)
		{
			OnDrag (startPos, dragDelta);
		}

		public void OnDrag(Vector2 position, Vector2 dragDelta)
		{
			isDragging = true;
			dragEnded = false;

			float amount = curveConstraint.curvePosition;
			// The delta is a fraction of screen width, so the same swipe gives the same push at
			// any resolution; for example, 108 px on a 1080 px screen gives 0.1, which adds -0.5
			// at dragPower 5.
			float delta = dragDelta.x / Screen.width;

			if (invertDirection)
			{
				delta *= -1f;
			}

			// At either end of curvePortion, velocity and drag input pointing further outward are dropped.
			float push = delta * -dragPower;
			if (amount <= curvePortion.x)
			{
				currentVelocity = Mathf.Max(currentVelocity, 0f);
				if (push < 0f)
				{
					return;
				}
			}
			if (amount >= curvePortion.y)
			{
				currentVelocity = Mathf.Min(currentVelocity, 0f);
				if (push > 0f)
				{
					return;
				}
			}

			currentVelocity += delta * -dragPower;
			currentVelocity = Mathf.Clamp(currentVelocity, -maxVelocity, maxVelocity);
		}

		public void OnDragEnded(Vector2 endPos, Vector2 dragDelta)
		{
			OnDrag(endPos, dragDelta);

			// The release velocity is captured after the final drag is applied, and
			// currentVelocity is then zeroed so ManagedOrderedUpdate can rebuild it from the
			// falloff curve.
			timePassedSinceRelease = 0f;
			releaseVelocity = currentVelocity;
			currentVelocity = 0f;

			dragEnded = true;
			isDragging = false;
		}

		public void ManagedOrderedUpdate()
		{
			if(dragEnded)
			{
				// releasePercent runs from 0 toward 1; for example, with a falloff time of 0.4 s,
				// the curve is sampled at 0.5 when 0.2 s have passed since release.
				float releasePercent = timePassedSinceRelease / releaseFalloffTime;
				float velocityPower = releaseVelocityFalloffCurve.Evaluate(releasePercent);
				currentVelocity = releaseVelocity * velocityPower;

				timePassedSinceRelease += Time.deltaTime;

				if(timePassedSinceRelease >= releaseFalloffTime)
				{
					dragEnded = false;
				}
			}

			ApplyVelocity ();
		}

		private void ApplyVelocity()
		{
			float location = (curveConstraint.curvePosition - curvePositionTarget) * curveConstraint.curveTarget.length;
			// This is a signed square pull toward the target: for example, being 2 units past it
			// with tension 4 gives -16.
			float distanceToTarget = Mathf.Sign (-location) * Mathf.Pow (location, 2f) * moveToTargetTension;

			float scaledVelocity = (currentVelocity + distanceToTarget) * Time.deltaTime / curveConstraint.curveTarget.length;
			curveConstraint.curvePosition = Mathf.Clamp(curveConstraint.curvePosition + scaledVelocity, curvePortion.x, curvePortion.y);

			if (isDragging)
			{
				// Friction acts only while dragging and scales with speed relative to maxVelocity.
				float frictionScale = Mathf.Abs (currentVelocity) / maxVelocity * friction;
				currentVelocity += Mathf.Sign (-currentVelocity) * frictionScale * Time.deltaTime;
			}
		}
	}
}
