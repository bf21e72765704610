/*
 * Plays a unit's appearance when it is deployed or unloaded. The unit is hidden, placed on its
 * tile, starts the "deploy" animation with an optional sound and a particle burst, and becomes
 * visible after a short delay. Optionally it then drops from a height along a curve, ending with
 * an impact effect and camera shake. The coroutine then waits for the animator to reach "idle" and
 * for the particles to die before destroying them. Init must run before the coroutine, and it also
 * subscribes the impact to the animation's landed event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitDeployOrUnloadView : View
	{
		[Range(0, 1f)]
		public float delayBeforeModelAppears = 0.02f;
	
		[Range(0, 8f)]
		public float unloadFallHeight = 4f;
		
		[Range(0.1f, 40)]
		public float unloadFallSpeed = 4f;

		public AnimationCurve unloadAnimCurve;

		public ParticleSystem unloadedEffectPrefab;
		public ParticleSystem impactEffectPrefab;

		private UnitMovementSettingsVO movementSettings;
		
		private UnitView unitView;
		private Animator animator;

		[Inject]
		public IAudioService audioService
		{
			get;set;
		}
		
		[Inject]
		public IMatchGridService gridService
		{
			get;set;
		}

		[Inject]
		public IMatchCameraService matchCameraService
		{
			get; set;
		}

		public void Init(UnitView unitView)
		{
			this.unitView = unitView;
			this.animator = unitView.animator;

			movementSettings = this.unitView.prefabSettings.movementSettings;
			
			this.unitView.animationEventSignals.onDeployLandedOnGround.AddListener(OnLandedOnGround);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (unitView != null)
			{
				unitView.animationEventSignals.onDeployLandedOnGround.RemoveListener(OnLandedOnGround);
			}
		}

		/// <summary>
		/// Each call spawns its own impact particles, which remove themselves through the attached
		/// auto-destruct component, and runs the camera shake as a coroutine on this view.
		/// </summary>
		private void OnLandedOnGround()
		{
			var effect = Instantiate(impactEffectPrefab) as ParticleSystem;
			effect.transform.position = transform.position;
			effect.Play();
			effect.gameObject.AddComponent<CFX_AutoDestructShuriken>();
			StartCoroutine( matchCameraService.PlayAttackShakeAnimation());
		}

		public IEnumerator UnloadOrDeployAnimCoroutine(bool playFallAnim = false)
		{
			unitView.SetVisibility(false);

			UnitModel unitModel = unitView.associatedUnit;
			Vector3 targetPosition = gridService.TileToWorld(unitModel.currentTile.position, unitModel.movementTypeFlag);
			transform.position = targetPosition;
			animator.Play("deploy", 0, 0);
			
			if(!string.IsNullOrEmpty(movementSettings.deployFallSoundPath))
			{
				audioService.PlayFX(movementSettings.deployFallSoundPath, transform);
			}

			ParticleSystem unloadParticleEffect = Instantiate(unloadedEffectPrefab) as ParticleSystem;
			unloadParticleEffect.transform.position = transform.position;
			unloadParticleEffect.Play();

			yield return new WaitForSeconds(delayBeforeModelAppears);
			
			unitView.SetVisibility(true);
			
			if(playFallAnim)
			{
				Vector3 startPosition = targetPosition;
				// The start height is the absolute fall height, not an offset added to the tile's
				// height.
				startPosition.y = unloadFallHeight;
				
				// The fall time is height divided by speed; with the defaults of 4 and 4 that is 1
				// s. Elapsed time is added after each yield, so the first frame samples the curve
				// at 0.
				float duration = unloadFallHeight / unloadFallSpeed;
				float elapsed = 0;
				
				while(elapsed <= duration)
				{
					float u = elapsed / duration;
					float curveU = unloadAnimCurve.Evaluate(u);
					transform.position = Vector3.Lerp(startPosition, targetPosition, curveU);
					yield return null;
					elapsed += Time.deltaTime;
				}
				
				// Snaps to the tile, since the last sampled frame may stop short of the curve's
				// end.
				transform.position = targetPosition;
				
				OnLandedOnGround();
				unloadParticleEffect.Stop();
			}

			// Waits on layer 0 until the deploy animation has handed over to "idle".
			while(!animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
			{
				yield return null;
			}

			
			unloadParticleEffect.Stop();

			// Waits for the remaining particles to finish before the effect object is destroyed.
			while (unloadParticleEffect.IsAlive())
			{
				yield return null;
			}

			DestroyImmediate(unloadParticleEffect.gameObject);
		}
	}
}
