/*
 * Each frame the view is not being dragged, this pulls the focal point, and the position with it,
 * toward the nearest point inside mapBounds. The step is springStrength*deltaTime of the gap.
 */
using UnityEngine;

namespace RalveZa
{
[RequireComponent(typeof(MatchCameraView))]
public class MatchCameraSpringToBoundsLogic : MonoBehaviour
{
	MatchCameraView view;
	[Range(0f, 40f)]
	public float springStrength = 7f;

	public void Init()
	{
		view = GetComponent<MatchCameraView>();
	}

	public void Apply(CameraStateVO state)
	{
		if(view.isBeingDragged)
		{
			return;
		}

		Vector3 focalPoint = state.focalPoint;
		Vector3 clampedPosition = focalPoint.Clamp(view.mapBounds);
		// Example: 2 units outside the bounds, with strength 7 and deltaTime 0.02, the camera
		// moves 0.28 this frame; inside the bounds the gap is zero and nothing moves.
		Vector3 distanceToMove = (clampedPosition - focalPoint) * springStrength * Time.deltaTime;

		state.focalPoint += distanceToMove;
		state.position += distanceToMove;

		view.ApplyState(state);
	}
}
}
