using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using strange.extensions.injector.api;


namespace RalveZa
{
	/// <summary>
	/// Scene view of a battle unit. It handles animations, attacks, damage and death, facing,
	/// visibility, freeze controller swapping and animation-event audio.
	/// </summary>
	public class UnitView : GamePieceView
	{
		public bool isInitialized { get; private set; }

		#region GameObjects and Components

		private UnitAnimationEventSignals _animationEventSignals;

		/// <summary>
		/// This is the RuntimeAnimatorController that is used for all generic status animations.
		/// This is what the base prefab has attached.
		/// </summary>
		[Tooltip("This is the RuntimeAnimatorController that is used for all generic status animations. This is what the base prefab has attached."), SerializeField]
		public RuntimeAnimatorController statusAnimController;

		/// <summary>
		/// This is the RuntimeAnimatorController that is used for all Frozen statuses. Intended
		/// to be swapped in and out for the regular status anim controller.
		/// </summary>
		[Tooltip("This is the RuntimeAnimatorController that is used for all Frozen statuses. Intended to be swapped in and out for the regular status anim controller."), SerializeField]
		public RuntimeAnimatorController frozenStatusAnimController;

		/// <summary>
		/// An object that represents the 'center' of the model. Primarily used for aiming tools.
		/// Will be positioned using the unit pivot > unit bounding box > unit particle spawn point.
		/// </summary>
		public Transform modelMarker;

		public UnitAuraView auraView;

		public GameObject effectsContainer { get; set; }

		public GameObject modelGameObject { get; set; }

		public UnitIndicator unitIndicator { get; set; }

		public UnitModel associatedUnit { get; set; }

		public GameObject dropShadow { get; set; }

		public Animator animator { get; private set; }

		public UnitPrefabSettings prefabSettings { get; private set; }

		#endregion

		#region Components - Notifications

		public UnitAnimationEventSignals animationEventSignals
		{
			get { return _animationEventSignals; }
			// Assigning a new signals object drops the listener registration held on the old one,
			// so the sound-effect listener is attached again here. The "added" flag still refers
			// to the old instance, so this call is skipped if that flag is already true.
			set
			{
				_animationEventSignals = value;

				// We need to re-add the listener since we just overwrote the signal reference.
				AddUnitAnimationEventPlaySoundFXListner();
			}
		}

		public UnitVisualStateView visualStateView { get; set; }

		public bool isVisible { get; set; }

		[Inject(GameSceneInjection.INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder { get; set; }

		[Inject]
		public UnitDestroyedSignal unitDestroyedSignal { get; set; }

		[Inject]
		public UnitDamagedSignal unitDamagedSignal { get; set; }

		[Inject]
		public IUnitIndicatorsService unitIndicatorsService { get; set; }

		[Inject]
		public IMatchGridService gridService { get; set; }

		[Inject]
		public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }
		[Inject]
		public IShaderLibraryService shaderLibrary { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		#endregion

		#region Lifecycle

		public void Init(UnitModel unit)
		{
			isInitialized = true;

			associatedUnit = unit;
			// Order matters here. The components must be cached before the visual state, position
			// and indicator setup below, which read them.
			name = unit.id;

			// Cache off of prefab components
			animator = modelGameObject.GetComponent<Animator>();
			prefabSettings = modelGameObject.GetComponent<UnitPrefabSettings>();
			animationEventSignals = modelGameObject.GetComponent<UnitAnimationEventSignals>();

			foreach (UnitVisualPartInfo part in prefabSettings.visualSettings.visualParts)
			{
				part.animator.runtimeAnimatorController = statusAnimController;
			}

			// Cache off other components
			visualStateView = GetComponent<UnitVisualStateView>();
			visualStateView.Init();

			// Actually set our initial position
			if (unit.currentTile != null)
			{
				SetPosition(unit.currentTile);
			}

			// Make the indicator after since it requires some info that we're caching off
			unitIndicator = gameObject.AddComponent<UnitIndicator>();
			unitIndicator.Init(associatedUnit);
			unitIndicator.indicatorGO = unitIndicatorsService.CreateUnitIndicator(unitIndicator);
			// The indicator starts disabled if the unit object is inactive. OnEnable turns it on
			// later.
			unitIndicator.enabled = gameObject.activeInHierarchy;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			unitIndicatorsService.DestroyUnitIndicator(unitIndicator);
			Destroy(unitIndicator);

			Destroy(auraView);
		}

		#endregion

		#region Animations
		public void SetCurrentAttackAnim(string clipName)
		{
			SetAnimationClip("attack", clipName, prefabSettings.attackSettings.attackAnimClips);
		}

		private void SetAnimationClip(string animSlot, string clipName, AnimationClip[] clips)
		{
			// The cast throws if the animator does not use an AnimatorOverrideController.
			AnimatorOverrideController overrideController = (AnimatorOverrideController)animator.runtimeAnimatorController;

			AnimationClip clipToUse = clips.FirstOrDefault(c => c.name == clipName);
			if (clipToUse != null)
			{
				overrideController[animSlot] = clipToUse;
				// Rebind makes the animator pick up the swapped clip.
				animator.Rebind();
			}
			else
			{
				Logger.Warn("Unit doesn't have a '" + animSlot + "' clip named " + clipName, gameObject);
			}
		}

		#endregion
		#region Attack
		public IEnumerator PlayAttackAnimCoroutine(ActionComponentModel attackComponent, List<AffectedTarget> affectedTargets, List<TileModel> affectedTiles, List<GamePieceView> affectedTargetViews, System.Action<bool> attackImpactCallback = null)
		{
			UnitAttackSettingsVO effectSettings = prefabSettings.attackSettings;
			// A fresh effect controller is added for each attack and destroyed at the end, so no
			// state carries over between attacks.
			UnitAttackEffectController effectController = modelGameObject.AddComponent<UnitAttackEffectController>();
			injectionBinder.injector.Inject(effectController);
			effectController.Init(this, attackComponent as AttackComponentModel, effectSettings, affectedTargets.ToArray(), affectedTargetViews.ToArray());

			if (attackImpactCallback != null)
			{
				effectController.onImpactSignal.AddListener(attackImpactCallback);
			}

			animator.SetTrigger("on_attack");

			// Wait for animation to end, and characteristic anim end event to also happen.
			while (!animator.GetCurrentAnimatorStateInfo(0).IsName("attack"))
			{
				yield return null;
			}

			while (animator.GetCurrentAnimatorStateInfo(0).IsName("attack"))
			{
				yield return null;
			}

			effectController.OnAnimEnded();

			yield return StartCoroutine(effectController.WaitForEffectsToComplete());

			if (attackImpactCallback != null)
			{
				effectController.onImpactSignal.RemoveListener(attackImpactCallback);
			}

			// The controller is destroyed immediately so that a following attack on the same model
			// cannot find a stale controller.
			DestroyImmediate(effectController);
		}

		public override IEnumerator PlayDamagedAnimCoroutine(int newHealth, bool isEffectiveDamage)
		{
			// Show indicator for a more satisfying effective damage.
			if (isEffectiveDamage)
			{
				unitIndicatorsService.ShowEffectiveAttackAwesome(associatedUnit);
			}

			// Update our health indicator
			StartCoroutine(unitIndicatorsService.UpdateAllIndicatorsForUnit(associatedUnit, newHealth));

			unitDamagedSignal.Dispatch(associatedUnit.uid, newHealth);

			// At zero or negative health the death sequence replaces the damage animation.
			if (newHealth <= 0)
			{
				yield return StartCoroutine(PlayDestroyedAnimCoroutine());
				yield break;
			}

			string damagedStateName = isEffectiveDamage ? "damaged_effective" : "damaged";
			// Playing from time 0 restarts the clip even if the unit is already in this state.
			animator.Play(damagedStateName, 0, 0f);

			// Wait for animation to start
			while (!animator.GetCurrentAnimatorStateInfo(0).IsName(damagedStateName))
			{
				yield return null;
			}

			// Wait for animation to end
			while (animator.GetCurrentAnimatorStateInfo(0).IsName(damagedStateName))
			{
				yield return null;
			}

			yield break;
		}

		public override IEnumerator PlayDestroyedAnimCoroutine()
		{
			animator.SetTrigger("on_destroyed");

			unitIndicator.SetUnitIndicatorVisible(false);

			// Dravavik: Disable the 'castShadows' for each unit mesh
			foreach (var mr in prefabSettings.visualSettings.shadowMeshRenderers)
			{
				mr.castShadows = false;
			}

			// Change all mesh renderers to the 'AlphaBlend' shader and set the render queue to 3005 
			// for the fadeout effect to work on iOS and Android.
			Shader unitAlphaBlendShader = shaderLibrary.GetShader("SuperDravavik/Dravavik_Units_AlphaBlend");

			foreach (var visualPart in prefabSettings.visualSettings.visualParts)
			{
				visualPart.material.shader = unitAlphaBlendShader;
				// Render queue 3005 is set together with the alpha-blend shader so the fadeout
				// works on mobile, as the comment above states.
				visualPart.material.renderQueue = 3005;
			}

			// Wait for animation to start
			while (!animator.GetCurrentAnimatorStateInfo(0).IsName("destroyed"))
			{
				yield return null;
			}

			// Start our fade out
			var fadeoutCoroutine = StartCoroutine(visualStateView.DeathFadeOutCoroutine());

			// Wait for animation to end
			while (animator.GetCurrentAnimatorStateInfo(0).IsName("destroyed"))
			{
				yield return null;
			}

			// Make sure our fadeout finished
			yield return fadeoutCoroutine;

			unitDestroyedSignal.Dispatch(associatedUnit);
			unitGameObjectService.DestroyGameObject(associatedUnit);
		}

		public IEnumerator FaceTowards(TileModel tileToFace, float maxDuration = .4f)
		{
			Quaternion startRotation = transform.localRotation;

			transform.LookAt(gridService.TileToWorld(tileToFace.position), Vector3.up);

			Quaternion targetRotation = transform.localRotation;

			// The absolute dot product is 1 for equal rotations, so turning time grows with the
			// angle. Facing the same way gives duration 0, and the loop is skipped without any
			// division.
			float diff = Mathf.Abs(Quaternion.Dot(startRotation, targetRotation));
			float timeElapsed = 0;
			float duration = Mathf.Clamp01(1 - diff) * maxDuration;

			while (timeElapsed < duration)
			{
				var prog = timeElapsed / duration;
				transform.localRotation = Quaternion.Lerp(startRotation, targetRotation, prog);
				timeElapsed += Time.deltaTime;
				yield return null;
			}

			// Snap to the exact target rotation, since the lerp stops before reaching progress 1.
			transform.localRotation = targetRotation;
		}

		public void FaceTeamDirection()
		{
			int playerIndex = currentMatchService.currentMatch.state.playerStates.IndexOf(associatedUnit.owner);
			// The first player's units face the grid's right and the other player's face left. A
			// unit whose owner is not found gets index -1 and is treated as the second side.
			Vector3 targetFacing = playerIndex == 0 ? transform.parent.right : -transform.parent.right;

			Quaternion currentRot = Quaternion.LookRotation(transform.forward);
			Quaternion targetRot = Quaternion.LookRotation(targetFacing);

			float rotDiff = targetRot.eulerAngles.y - currentRot.eulerAngles.y;

			// An extra 33 degrees is added, mirrored per side, on top of the straight facing.
			rotDiff += playerIndex == 0 ? 33 : -33;

			transform.RotateAround(transform.position, transform.up, rotDiff);
		}

		#endregion Methods - Lifecycle

		#region Dravavik: Methods

		/// <summary>
		/// Sets the transform position of the Unit.
		/// </summary>
		/// <param name="tile"></param>
		public void SetPosition(TileModel tile)
		{
			transform.position = gridService.TileToWorld(tile.position, associatedUnit.movementTypeFlag);
		}

		#endregion Dravavik: Methods

		#region Unity Methods

		void OnEnable()
		{
			ShowIndicators();

			AddUnitAnimationEventPlaySoundFXListner();
		}

		void OnDisable()
		{
			HideIndicators();

			RemoveUnitAnimationEventPlaySoundFXListner();
		}
		#endregion

		#region Visibility

		public void SetVisibility(bool visible)
		{
			isVisible = visible;
			// Turning off the animator with the renderers stops animation work on hidden units.
			animator.enabled = visible;

			// Disable renderers of single unit
			foreach (var part in prefabSettings.visualSettings.visualParts)
			{
				if (part.transform.renderer != null)
				{
					part.transform.renderer.enabled = visible;
				}
			}

			if (dropShadow != null)
				dropShadow.SetActive(visible);

			if (unitIndicator != null)
				unitIndicator.SetUnitIndicatorVisible(visible);

		}

		private void ShowIndicators()
		{
			// Turn back on indicators
			if (unitIndicator != null)
			{
				unitIndicator.SetUnitIndicatorVisible(true);
			}
		}

		private void HideIndicators()
		{
			if (unitIndicator != null)
			{
				unitIndicator.SetUnitIndicatorVisible(false);
			}
		}
		#endregion

		/// <summary>
		/// Swapping controllers resets animator parameters, so the aura and selection flags are
		/// read before the swap and restored after Rebind. The is_active value is restored as
		/// well.
		/// </summary>
		public void SetFrozenState(bool active)
		{
			// Fix for issue on pre-match where the controller animator set to frozen state while the animator still being disabled. 
			// This causes the animator to freeze, not playing the default 'Idle' animation
			if (!isInitialized)
				return;

			foreach (var part in prefabSettings.visualSettings.visualParts)
			{
				if (part.animator == null)
				{  // Probably an authoring error, but should not break the game anyway
					continue;
				}

				bool is_active = part.animator.GetBool("is_active");
				bool is_selected = part.animator.GetBool("is_selected");
				bool is_in_aura = part.animator.GetBool("is_in_aura");


				if (active)
				{
					part.animator.runtimeAnimatorController = frozenStatusAnimController;
				}
				else
				{
					part.animator.runtimeAnimatorController = statusAnimController;
				}
				part.animator.Rebind();
				part.animator.SetBool("is_in_aura", is_in_aura);
				part.animator.SetBool("is_selected", is_selected);
				part.animator.SetBool("is_active", is_active);
			}
		}

		#region Animation event Audio
		/// <summary>
		/// The powerup animation event audio is played from the Unit view which is why we added it here instead of a separate mediator.
		/// </summary>
		private bool unitAnimationEventPlaySoundFXListnerAdded = false;

		void AddUnitAnimationEventPlaySoundFXListner()
		{
			// The flag keeps the listener from being added twice across OnEnable calls and
			// animationEventSignals assignments.
			if (animationEventSignals != null && !unitAnimationEventPlaySoundFXListnerAdded)
			{
				animationEventSignals.onPlaySoundFX.AddListener(OnUnitAnimationEventPlaySoundFX);
				unitAnimationEventPlaySoundFXListnerAdded = true;
			}
		}

		void RemoveUnitAnimationEventPlaySoundFXListner()
		{
			if (animationEventSignals != null && unitAnimationEventPlaySoundFXListnerAdded)
			{
				animationEventSignals.onPlaySoundFX.RemoveListener(OnUnitAnimationEventPlaySoundFX);
				unitAnimationEventPlaySoundFXListnerAdded = false;
			}
		}

		void OnUnitAnimationEventPlaySoundFX(string file)
		{
			audioService.PlayFX(file, transform);
		}
		#endregion
	}
}
