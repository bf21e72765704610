/*
 * Shakes a transform around its resting local position. ShakeShake records that position and
 * enables the component. Each frame, Update then moves the transform by a random offset scaled by
 * amplitude, intensity and a curve. When the duration runs out, Update restores the position and
 * disables the component.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa
{
	/// <summary>
	/// Animates a quick intense shake to provide visual feedback to a user.
	/// </summary>
	public class WidgetShaker : MonoBehaviour 
	{
		[Range(0,5)]
		public float shakeDuration = 1f;
		[Range(0,100)]
		public float shakeAmplitude = 1f;
		public AnimationCurve weightCruve;

		private Vector3 startPosition;
		private float timePassedSinceStart = 5555;
		private bool isShaking = false;
		float shakeIntensity = 1f;

		void Start () 
		{
			//Disable by default
			this.enabled = false;

			startPosition = transform.localPosition;
		}

		public void ShakeShakeRecursive(float intensity = 1)
		{
			// GetComponentsInChildren includes this object's own shaker, whose second call only
			// resets its timer and intensity.
			ShakeShake(intensity);
			//Make kids shake to.
			foreach (WidgetShaker shaker in GetComponentsInChildren<WidgetShaker>())
			{
				shaker.ShakeShake(intensity);
			}
		}

		public void ShakeShake (float intensity = 1)
		{
			// The rest position is captured only when idle; mid-shake the transform is displaced,
			// and capturing it then would shift the rest point.
			if (!isShaking)
			{
				startPosition = transform.localPosition;
			}

			isShaking = true;
			this.enabled = true;
			shakeIntensity = intensity;
			//reset timer to shake
			timePassedSinceStart = 0;
		}

		public IEnumerator ShakeShakeCoroutine (float intensity = 1)
		{
			ShakeShake(intensity);
			float actualDuration = shakeDuration * shakeIntensity;
			yield return new WaitForSeconds(actualDuration);
		}

		public void Update()
		{
			// Intensity scales both length and amplitude: shakeDuration 1 with intensity 2 gives a
			// two-second shake at double amplitude.
			float actualDuration = shakeDuration * shakeIntensity;
			//reset if we're done
			if (timePassedSinceStart >= actualDuration)
			{
				isShaking = false;
				this.enabled = false;
				shakeIntensity = 1f;
				transform.localPosition = startPosition;
				return;
			}

			timePassedSinceStart += Time.deltaTime;

			float durationProgressPercent = Mathf.Clamp01(timePassedSinceStart / actualDuration);
			float weight = weightCruve.Evaluate(durationProgressPercent);

			//randomize position shake
			Vector3 randomPositionDisplacement;
			float actualAmplitude = shakeAmplitude * shakeIntensity;
			randomPositionDisplacement.x = Random.Range(-1f,1f) * actualAmplitude * weight;
			randomPositionDisplacement.y = Random.Range(-1f,1f) * actualAmplitude * weight;
			randomPositionDisplacement.z = Random.Range(-1f,1f) * actualAmplitude * weight;

			transform.localPosition = startPosition + randomPositionDisplacement;
		}
	}
}
