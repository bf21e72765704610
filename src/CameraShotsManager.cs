/*
 * Blends camera shots into one result camera: each shot has a weight, and LateUpdate combines the
 * weighted shot cameras' position, rotation and field of view. SetCurrentShot changes weights at
 * once, while BlendToShot starts one coroutine that moves them over time; the coroutine variants
 * let a caller yield on that blend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa {
	[ExecuteInEditMode]
	public class CameraShotsManager : MonoBehaviour {
		public List<CameraShot> shots;
		
		public Camera resultCamera;
		
		public bool overrideCullingMaskEnabled;
		public LayerMask overrideCullingMask;

		/// <summary>
		/// Holds the one running blend; SetCurrentShot and every blend entry point stop it first,
		/// so two blends do not write the weights at once.
		/// </summary>
		private Coroutine currentBlendCoroutine;
		
		private void Awake() {
			if(shots == null) {
				shots = new List<CameraShot>();
			}
			
			if(resultCamera == null) {
				GameObject cameraGO = new GameObject();
				cameraGO.AddComponent<Camera>();
				cameraGO.name = "result_camera";
				cameraGO.transform.parent = transform;
				resultCamera = cameraGO.camera;
			}
			
			// The shot cameras are turned off because they only supply pose, field of view and
			// culling mask to the result camera.
			foreach(var shot in shots) {
				shot.camera.enabled = false;
			}
		}

		public void AddShot(CameraShot shot) {
			if(shots.Contains(shot)) {
				return;
			}
			
			shot.transform.parent = transform;
			shots.Add(shot);
		}

		public void RemoveShot(CameraShot shot) {
			if(!shots.Contains(shot)) {
				return;
			}
			
			Destroy(shot.gameObject);
			shots.Remove(shot);
		}

		public void SetCurrentShot(CameraShot targetShot) {
			StopCurrentBlends();
			foreach(var shot in shots) {
				shot.weight = (shot == targetShot) ? 1f : 0;
			}
		}

		public void BlendToShot(CameraShot targetShot, float blendTime = 1f) {
			// An inactive manager cannot start a coroutine, so the shot is switched at once
			// instead.
			if(!gameObject.activeInHierarchy) {
				SetCurrentShot(targetShot);
				return;
			}
			
			StopCurrentBlends();
			currentBlendCoroutine = StartCoroutine(BlendToShotInternal(targetShot, blendTime));
		}

		public IEnumerator BlendToShotCoroutine(CameraShot targetShot, float blendTime)
		{
			if(!gameObject.activeInHierarchy) {
				SetCurrentShot(targetShot);
				yield break;
			}
			
			StopCurrentBlends();
			currentBlendCoroutine = StartCoroutine(BlendToShotInternal(targetShot, blendTime));
			yield return currentBlendCoroutine;
		}

		public void BlendToShot(CameraShot targetShot, float blendTime, AnimationCurve tweenCurve) {
			if(!gameObject.activeInHierarchy) {
				SetCurrentShot(targetShot);
				return;
			}
			
			StopCurrentBlends();
			currentBlendCoroutine = StartCoroutine(BlendToShotInternal(targetShot, blendTime, tweenCurve.Evaluate));
		}

		public IEnumerator BlendToShotCoroutine(CameraShot targetShot, float blendTime, AnimationCurve tweenCurve) {
			if(!gameObject.activeInHierarchy) {
				SetCurrentShot(targetShot);
				yield break;
			}
			
			StopCurrentBlends();
			currentBlendCoroutine = StartCoroutine(BlendToShotInternal(targetShot, blendTime, tweenCurve.Evaluate));
			yield return currentBlendCoroutine;
		}

		public void BlendToShot(CameraShot targetShot, float blendTime, GoEaseType easeType) {
			if(!gameObject.activeInHierarchy) {
				SetCurrentShot(targetShot);
				return;
			}
			
			StopCurrentBlends();
			var easeFunc = GoTweenUtils.easeFunctionForType(easeType);
			// The ease function gets fixed extra arguments 0, 1 and 1 so it fits the one-argument
			// EvalFunc used by the blend.
			currentBlendCoroutine = StartCoroutine(BlendToShotInternal(targetShot, blendTime, (u) => easeFunc(u, 0f, 1f, 1f)));
		}

		public IEnumerator BlendToShotCoroutine(CameraShot targetShot, float blendTime, GoEaseType easeType) {
			if(!gameObject.activeInHierarchy) {
				SetCurrentShot(targetShot);
				yield break;
			}
			
			StopCurrentBlends();
			var easeFunc = GoTweenUtils.easeFunctionForType(easeType);
			currentBlendCoroutine = StartCoroutine(BlendToShotInternal(targetShot, blendTime, (u) => easeFunc(u, 0f, 1f, 1f)));
			yield return currentBlendCoroutine;
		}

		private void StopCurrentBlends() {
			if(currentBlendCoroutine != null) {
				StopCoroutine(currentBlendCoroutine);
			}
		}

		private delegate float EvalFunc(float u);

		private IEnumerator BlendToShotInternal(CameraShot targetShot, float blendTime, EvalFunc curveFunc = null) {
			if(!shots.Contains(targetShot)) {
				Logger.Error("BlendToShot error: target shot '" + targetShot.gameObject.GetPath() + "' not part of sequence", gameObject);
				yield break;
			}
			// Only shots with weight above zero at the start are blended: each moves from its
			// start weight toward 1 if it is the target, else 0, by the curve value. A target
			// starting at zero takes the curve value directly. Example, A at 1 and target B at 0
			// with no curve: at u 0.25, A is 0.75 and B is 0.25.
			CameraShot[] blendingShots = shots.Where(s => s.weight > 0).ToArray();
			float[] startWeights = blendingShots.Select(s => s.weight).ToArray();
			bool targetIsBlending = blendingShots.Contains(targetShot);
			// Time steps rarely land on blendTime exactly, so the loop after this sets every
			// weight to its exact end value; a blendTime of 0 runs one step at u 1.
			for(float t = 0f; t <= blendTime; t += Time.deltaTime) {
				float u = (blendTime > 0f) ? Mathf.Clamp01(t / blendTime) : 1f;
				float curveVal = (curveFunc == null) ? u : curveFunc(u);
				for(int i = 0; i < blendingShots.Length; i++) {
					CameraShot shot = blendingShots[i];
					float finalWeight = (shot == targetShot) ? 1f : 0f;
					shot.weight = Mathf.Lerp(startWeights[i], finalWeight, curveVal);
				}
				if(!targetIsBlending) {
					targetShot.weight = curveVal;
				}
				yield return null;
			}
			foreach(var shot in shots) {
				shot.weight = (shot == targetShot) ? 1 : 0;
			}
		}

		private void LateUpdate() {
			UpdateNow();
		}

		public void UpdateNow() {
			if(shots.Count == 0) {
				return;
			}
			var t = resultCamera.transform;

			var position = Vector3.zero;
			var rotation = Quaternion.identity;
			var fieldOfView = 0f;

			foreach(var shot in shots) {
				float weight = shot.weight;
				shot.gameObject.SetActive(weight > 0f);
				if(weight == 0f) {
					continue;
				}

				position += shot.camera.transform.position * weight;
				// Each shot's rotation is scaled from identity by its weight and the results are
				// multiplied in list order, so shot order affects the combined rotation.
				rotation *= Quaternion.Lerp(Quaternion.identity, shot.camera.transform.rotation, weight);
				fieldOfView += shot.camera.fieldOfView * weight;
			}

			// The highest-weight shot supplies the culling mask; on a tie the earlier shot in the
			// list wins.
			CameraShot topShot = shots[0];
			for(int i = 1; i < shots.Count; i++) {
				if(shots[i].weight > topShot.weight) {
					topShot = shots[i];
				}
			}

			t.position = position;
			t.rotation = rotation;
			resultCamera.fieldOfView = Mathf.Clamp(fieldOfView, 5f, 89f);
			if(overrideCullingMaskEnabled) {
				resultCamera.cullingMask = overrideCullingMask;
			} else {
				resultCamera.cullingMask = topShot.camera.cullingMask;
			}
		}
	}
}
