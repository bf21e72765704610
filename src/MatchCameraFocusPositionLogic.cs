/*
 * Eases the camera from its current focal point to a requested one over transitionDuration, shaped
 * by transitionCurve. FocusOnPosition snapshots the start and end points and shifts the position
 * by the same offset, so the camera's angle and distance to the focal point stay unchanged. Apply
 * then advances the timer each frame, interpolates both points and passes the state to the view
 * until the duration has elapsed. The coroutine variant starts the move and waits out the
 * duration.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa
{
[RequireComponent(typeof(MatchCameraView))]
public class MatchCameraFocusPositionLogic : MonoBehaviour
{
	[Range(0f, 3f)]
	public float transitionDuration;

	public AnimationCurve transitionCurve;

    public bool isInTransition { get; private set; }

    MatchCameraView view;

    float timePassedSinceStart;

	Vector3 startFocalPoint;
	Vector3 endFocalPoint;

	Vector3 startPosition;
	Vector3 endPosition;
    
    public void Init()
    {
        view = GetComponent<MatchCameraView>();
    }

    public void FocusOnPosition(Vector3 position)
    {
        isInTransition = true;
        timePassedSinceStart = 0;

        startFocalPoint = view.cameraState.focalPoint;
        endFocalPoint = position;

		Vector3 distanceToMove = (endFocalPoint - startFocalPoint);
		
		startPosition = view.cameraState.position;
		endPosition = startPosition + distanceToMove;
    }

	public IEnumerator FocusOnPositionCoroutine(Vector3 position)
	{
		FocusOnPosition(position);

		yield return new WaitForSeconds(transitionDuration);
	}

    public void CancelFocusOnPosition()
    {
        isInTransition = false;
    }

    public void Apply(CameraStateVO state)
    {
        if (isInTransition)
        {
            timePassedSinceStart += Time.deltaTime;

            // With a zero duration the quotient is infinite and clamps to 1, so the move lands in
            // a single frame.
            float curveT = Mathf.Clamp01(timePassedSinceStart / transitionDuration);
            float curvedValue = transitionCurve.Evaluate(curveT);

			state.focalPoint = Vector3.Lerp(startFocalPoint, endFocalPoint, curvedValue);
			state.position = Vector3.Lerp(startPosition, endPosition, curvedValue);

			// Checked after interpolating, so the final frame sits exactly on the curve's value at
			// 1.
			if (timePassedSinceStart >= transitionDuration)
            {
                isInTransition = false;
            }

            view.ApplyState(state);
        }
    }
}
}
