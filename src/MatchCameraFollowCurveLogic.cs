/*
 * Springs the camera's focal point toward one fixed sample of a curve. Each Apply moves the focal
 * point and the position by the remaining horizontal gap times springStrength and deltaTime.
 * Following stops once the gap, measured before the move, is under 0.04.
 */
using UnityEngine;

namespace RalveZa
{
[RequireComponent (typeof(MatchCameraView))]
public class MatchCameraFollowCurveLogic : MonoBehaviour
{
	MatchCameraView view;

	[Range(0.0f, 40f)]
	public float springStrength = 0.3f;

	float currentCurvePos;
	UniformPolyCurve currentCurve;

	public bool isCurrentlyFollowingPath { get; private set; }

	public void Init()
	{
		view = GetComponent<MatchCameraView>();
	}

	
	public void FollowCurve(UniformPolyCurve curve, float curvePos)
	{
		isCurrentlyFollowingPath = true;

		// The sample point is clamped to 0..1 and stays fixed until FollowCurve is called again.
		currentCurvePos = Mathf.Clamp01(curvePos);
		currentCurve = curve;
	}

	public void StopFollowingCurve()
	{
		currentCurve = null;
		isCurrentlyFollowingPath = false;
	}


	public void Apply(CameraStateVO state)
	{
		if (!isCurrentlyFollowingPath) return;
		
		Vector3 position = state.focalPoint;
		Vector3 pos = currentCurve.Evaluate(currentCurvePos);
		// The target takes the current height, so only the horizontal distance is closed.
		pos.y = position.y;
		Vector3 distanceToMove = (pos - position) * springStrength * Time.deltaTime;
		
		state.focalPoint += distanceToMove;
		state.position += distanceToMove;
		
		view.ApplyState(state);

		if ((position - pos).magnitude < 0.04f)
		{
			isCurrentlyFollowingPath = false;
		}
	}
}
}
