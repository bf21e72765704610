/*
 * Maps a 0..1 zoom percentage held in the view's camera state to a camera distance, fov and
 * aperture. Each value comes from its own weight curve and is lerped from the zoomed-out value to
 * the zoomed-in value. Apply also advances any ZoomTo animation and then hands the state to the
 * view through ApplyState. Pinches change the zoom directly, clamped to 0..1, and the value at
 * each pinch end is saved to PlayerPrefs on destroy and restored by Init. Init must run before
 * currentZoom is used, because it fetches the view.
 */
using UnityEngine;

namespace RalveZa
{
	[RequireComponent(typeof(MatchCameraView))]
	public class MatchCameraZoomLogic : MonoBehaviour
	{
		[Range(0f, 30f)]
		public float zoomedInDistance;

		[Range(0f, 30f)]
		public float zoomedOutDistance;

		public AnimationCurve distanceWeightCurve;

		[Range(10, 70)]
		public float zoomedInFov;

		[Range(10, 70)]
		public float zoomedOutFov;

		public AnimationCurve fovWeightCurve;

		[Range(0.4f, 8f)]
		public float zoomedInAperture;

		[Range(0.4f, 8f)]
		public float zoomedOutAperture;

		public AnimationCurve apertureWeightCurve;

		[Range(0f, 100f)]
		public float pinchSensitivity;

		[Range(0f, 3f)]
		public float zoomToDuration;

		public AnimationCurve zoomToWeightCurve;
		
		private MatchCameraView view;

		private float zoomStart;
		private float zoomTarget;
		private float timeSinceZoomToStarted;

		private float lastSetZoom;
		private bool hasSetZoom;

		public float currentZoom
		{
			get { return view.cameraState.zoomPercentage; }
			// The zoom lives in the view's state, not here. The setter writes the state back
			// through view.cameraState.
			set
			{
				CameraStateVO state = view.cameraState;
				state.zoomPercentage = value;
				view.cameraState = state;
			}
		}

		public bool isAnimating { get; set; }

		public void Init()
		{
			view = GetComponent<MatchCameraView>();
			// Restores the saved zoom. hasSetZoom stays false, so the value is saved again only
			// after a pinch ends.
			if (PlayerPrefs.HasKey(PlayerPrefsFloat.MATCH_CAMERA_ZOOM.key))
			{
				lastSetZoom = PlayerPrefs.GetFloat(PlayerPrefsFloat.MATCH_CAMERA_ZOOM.key);
				currentZoom = lastSetZoom;
			}
		}

		private void OnDestroy()
		{
			// Only a zoom set by a pinch end is persisted. ZoomTo animations are not saved.
			if (hasSetZoom)
				PlayerPrefs.SetFloat(PlayerPrefsFloat.MATCH_CAMERA_ZOOM.key, lastSetZoom);
		}

		/// <summary>
		/// Only records the animation; Apply performs it on later calls. Calling ZoomTo again
		/// restarts from the current zoom.
		/// </summary>
		public void ZoomTo(float zoom)
		{
			isAnimating = true;
			timeSinceZoomToStarted = 0f;
			zoomStart = currentZoom;
			zoomTarget = zoom;
		}

		public System.Collections.IEnumerator ZoomToCoroutine(float zoom)
		{
			ZoomTo(zoom);
			// Finishes only when Apply clears isAnimating, so Apply must keep being called.
			while (isAnimating)
				yield return null;
		}

		public void OnPinchChanged(Vector2 position, float delta)
		{
			// The pinch is normalised by screen width. A 108 px delta on a 1080 px wide screen
			// with a sensitivity of 5 adds 0.5 zoom, and the result is clamped to 0..1.
			float pinch = delta / Screen.width;

			currentZoom = Mathf.Clamp01(currentZoom + pinch * pinchSensitivity);
		}

		public void OnPinchEnd(Vector2 position, float delta)
		{
			float pinch = delta / Screen.width;

			currentZoom = Mathf.Clamp01(currentZoom + pinch * pinchSensitivity);

			lastSetZoom = currentZoom;
			hasSetZoom = true;
		}

		public void Apply(CameraStateVO state)
		{
			if (isAnimating)
			{
				timeSinceZoomToStarted += Time.deltaTime;
				// The time fraction is clamped to 0..1. With a zoomToDuration of 0 and a positive
				// deltaTime, the ratio clamps to 1 and the target is reached on the first Apply.
				float percent = Mathf.Clamp01(timeSinceZoomToStarted / zoomToDuration);
				float weight = zoomToWeightCurve.Evaluate(percent);
				state.zoomPercentage = Mathf.Lerp(zoomStart, zoomTarget, weight);


				if (timeSinceZoomToStarted >= zoomToDuration)
				{
					isAnimating = false;
				}
			}

			float distanceWeight = distanceWeightCurve.Evaluate(state.zoomPercentage);
			// Weight 0 gives the zoomed-out distance and weight 1 the zoomed-in distance. With out
			// = 20, in = 8 and weight 0.5, the distance is 14. The camera sits that far behind the
			// focal point along the state's rotation.
			float distance = Mathf.Lerp(zoomedOutDistance, zoomedInDistance, distanceWeight);
			state.position = state.focalPoint + state.rotation * -Vector3.forward * distance;

			float fovWeight = fovWeightCurve.Evaluate(state.zoomPercentage);
			float fov = Mathf.Lerp(zoomedOutFov, zoomedInFov, fovWeight);
			state.fov = fov;

			float apertureWeight = apertureWeightCurve.Evaluate(state.zoomPercentage);
			float aperture = Mathf.Lerp(zoomedOutAperture, zoomedInAperture, apertureWeight);
			state.aperture = aperture;

			// The view stores this as the shared state and sets shotCamera's position, rotation
			// and fov from it.
			view.ApplyState(state);
		}
	}
}
