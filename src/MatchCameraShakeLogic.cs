/*
 * Shakes the camera for shakeDuration by adding a random offset to its position each frame,
 * leaving the focal point alone. Each axis of the offset is at most shakeAmplitude, scaled by
 * weightCruve at the elapsed fraction of the duration. ShakeShake restarts the timer, and the
 * coroutine variant starts a shake and waits out its duration.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa
{
[RequireComponent(typeof(MatchCameraView))]
public class MatchCameraShakeLogic : MonoBehaviour
{
	[Range(0f, 3f)]
	public float shakeDuration;

	[Range(0f, 3f)]
	public float shakeAmplitude;

	public AnimationCurve weightCruve;

	MatchCameraView view;

	public bool isShaking { get; private set; }

	float timePassedSinceStart;

    public void Init()
    {
        view = GetComponent<MatchCameraView>();
    }

    public void ShakeShake()
    {
        isShaking = true;
        timePassedSinceStart = 0f;
	}

	public IEnumerator ShakeShakeCoroutine()
	{
		ShakeShake();

        yield return new WaitForSeconds(shakeDuration);
	}

    public void Apply(CameraStateVO state)
    {
        if (isShaking)
        {
            timePassedSinceStart += Time.deltaTime;

            // With a zero duration the quotient is infinite and clamps to 1, so the shake ends
            // after one frame.
            float curveT = Mathf.Clamp01(timePassedSinceStart / shakeDuration);
            float weight = weightCruve.Evaluate(curveT);

			Vector3 shake;
			// Fresh random values are drawn every frame on every axis, so the jitter is not
			// smooth.
			shake.x = Random.Range(-1f, 1f) * shakeAmplitude * weight;
			shake.y = Random.Range(-1f, 1f) * shakeAmplitude * weight;
			shake.z = Random.Range(-1f, 1f) * shakeAmplitude * weight;
			
			state.position += shake;

			if (timePassedSinceStart >= shakeDuration)
            {
                isShaking = false;
            }

            view.ApplyState(state);
        }
    }
}
}
