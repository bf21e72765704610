/*
 * Animates a unit walking a tile path along a smoothed curve with acceleration and braking, and
 * also covers its deploy animation, idle and movement particles, sounds and loot pickup. Init must
 * run before any other call: it caches the UnitView, animator and movement settings, loads the
 * effect prefabs and subscribes to the deploy-landing animation event. MoveAlongPathCoroutine
 * turns the path into a spline, advances a speed-controlled distance each frame, then starts loot
 * pickup, dispatches completedMoveSignal and restores the idle effect. isMovingAlongPath rejects
 * overlapping moves and keeps SetIdleEffectUsed from restarting idle particles mid-move.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.signal.impl;

namespace RalveZa {

public class UnitMovementView : View {
	[Inject]
	public IAudioService audioService { get; set; }
	[Inject]
	public IMatchGridService gridService { get; set; }
	[Inject]
	public ICurrentMatchService currentMatchService { get; set; }
	[Inject]
	public IMatchCameraService matchCameraService { get; set; }
	[Inject]
	public IGameObjectService<LootModel> lootGameObjectService { get; set; }
	[Inject]
	public LootCollectedSignal lootCollectedSignal { get; set; }

	/// <summary>
	/// followPath starts at the unit's current tile; collectedLoot is null when nothing is picked
	/// up; the funds pass through unchanged to the loot signal.
	/// </summary>
	public class UnitMovementData {
		public TileModelCollection followPath;
		public LootModel collectedLoot;
		public bool moveCamera;
		public int initialFunds;
		public int finalFunds;
	}

	UnitView unitView;
	bool isMovingAlongPath;
	Animator animator;
	UnitMovementSettingsVO movementSettings;
	
	[Range (0f, 0.2f)]
	public float stopWalkDistance = 0.05f;
	public float movementSpeedMultiplier = 1;

	ParticleSystem idleEffectPrefab;
	ParticleSystem idleEffect;
	ParticleSystem movementEffectPrefab;
	ParticleSystem movementEffect;
	/// <summary>
	/// When false, UpdateIdleEffect does nothing at all, neither starting nor stopping particles.
	/// </summary>
	bool idleEffectUsed = true;

	public readonly Signal completedMoveSignal = new Signal();

	public void Init() {
		unitView = GetComponent<UnitView>();
		isMovingAlongPath = false;
		animator = unitView.animator;
		movementSettings = unitView.prefabSettings.movementSettings;
		idleEffectPrefab = Resources.Load<ParticleSystem>(movementSettings.idleEffectPath);
		movementEffectPrefab = Resources.Load<ParticleSystem>(movementSettings.moveEffectPath);
		unitView.animationEventSignals.onDeployLandedOnGround.AddListener(OnDeployLandedOnGround);
		UpdateIdleEffect (true);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		// Guards the case where Init never ran and no listener was added.
		if (unitView != null) 
			unitView.animationEventSignals.onDeployLandedOnGround.RemoveListener(OnDeployLandedOnGround);
	}

	public void SetIdleEffectUsed(bool active) {
		if (active) {
			idleEffectUsed = true;
			if (!isMovingAlongPath) {
				UpdateIdleEffect(true);
			}
		} else {
			// Particles are stopped before the flag is cleared, because UpdateIdleEffect returns
			// early once the flag is false.
			UpdateIdleEffect (false);
			idleEffectUsed = false;
		}
	}
	
	void OnDeployLandedOnGround() {
		// Both the camera shake and the sound need a landing sound path; without one the landing
		// is silent and still.
		if (!string.IsNullOrEmpty(movementSettings.deployLandedSoundPath)) {
			StartCoroutine(matchCameraService.PlayAttackShakeAnimation());
			audioService.PlayFX(movementSettings.deployLandedSoundPath, transform, 1f, false, false);
		}
	}

	/// <summary>
	/// Snaps the unit onto its tile, shows it and plays deploy from the start, then waits until
	/// layer 0 reaches idle; if idle is never reached, the coroutine never ends.
	/// </summary>
	public IEnumerator CeoDeployAnimCoroutine() {
		UnitModel unitModel = unitView.associatedUnit;
		Vector3 position = gridService.TileToWorld(unitModel.currentTile.position, unitModel.movementTypeFlag);
		transform.position = position;
		unitView.SetVisibility(true);
		animator.Play("deploy", 0, 0);
		while (!animator.GetCurrentAnimatorStateInfo(0).IsName("idle")) {
			yield return null;
		}
	}



	public void UpdateIdleEffect(bool active) {
		if (!idleEffectUsed) {
			return;
		}
		// The idle effect is created once on first need and parented to the effects container at
		// its origin.
		if (idleEffectPrefab != null && idleEffect == null) {
			idleEffect = Instantiate(idleEffectPrefab) as ParticleSystem;
			if (idleEffect != null) {
				idleEffect.transform.parent = unitView.effectsContainer.transform;
				idleEffect.transform.localPosition = Vector3.zero;
			}
		}

		if (idleEffect != null) {
			if (active) {
				idleEffect.Play ();
			} else {
				idleEffect.Stop ();
			}
		}
	}

	public IEnumerator MoveAlongPathCoroutine(UnitMovementData movementData) {
		// A path of fewer than two tiles has no movement, so the coroutine logs and ends at once.
		if (movementData.followPath.Count < 2) {
			Logger.Error ("Path must be at least 2 tiles long, with the first one always being the unit's current position.");
			yield break;
		}

		if (isMovingAlongPath) {
			Logger.Warn (gameObject.name + "unit already moving along path");
			yield break;
        }

		UniformPolyCurve movementPolyCurve = TileCollectionToPolyCurve(movementData.followPath);

		isMovingAlongPath = true;
		animator.SetBool("is_moving", true);
		UpdateIdleEffect (false);
		AudioSource moveSoundSource = null;
		if (!string.IsNullOrEmpty(movementSettings.moveSoundPath)) {
			moveSoundSource = audioService.PlayFX(movementSettings.moveSoundPath, transform, 1f, true, false);
		}
		
		// The movement effect is created once and reused, being reparented and replayed on each
		// move.
		if (movementEffectPrefab != null && movementEffect == null) {
			movementEffect = Instantiate(movementEffectPrefab) as ParticleSystem;
		}

		if (movementEffect != null) {
			movementEffect.transform.parent = unitView.effectsContainer.transform;
			movementEffect.transform.localPosition = Vector3.zero;
			movementEffect.Play();
		}

		// Computing physics-related constants
		float easeInTime = movementSettings.maxSpeed / movementSettings.acceleration;
		// Ease-in distance is ½·a·t² plus a 0.05 margin: maxSpeed 4 and acceleration 8 give t 0.5
		// and 1.05.
		float easeInDistance = 0.5f * movementSettings.acceleration * (Mathf.Pow(easeInTime, 2)) + 0.05f;
		float easeOutTime = movementSettings.maxSpeed / movementSettings.deceleration;
		// Same for braking without the margin: maxSpeed 4 and deceleration 16 give t 0.25 and 0.5.
		float easeOutDistance = 0.5f * movementSettings.deceleration * (Mathf.Pow(easeOutTime, 2));
		float totalEaseDistanceRequired = easeInDistance + easeOutDistance;
		
		// This handles the path being so short that the unit would not get to full speed
		if (totalEaseDistanceRequired > movementPolyCurve.length) {
			// Both phases shrink in proportion: 1.55 needed on a 1.0 curve gives about 0.645, so
			// ease-in 0.68 and ease-out 0.32.
			float percentage = movementPolyCurve.length / totalEaseDistanceRequired;
			easeInDistance *= percentage;
			easeOutDistance *= percentage;
		}
		
		// Moving along the path according to the above-computed physics variables
		float distanceMoved = 0;
		float currentSpeed = 0;
		bool hasStartedStopping = false;
		Vector3 endPosition = gridService.TileToWorld(movementData.followPath[movementData.followPath.Count - 1].position);
		while (distanceMoved < movementPolyCurve.length) {
			
			// Between the two phases neither branch runs, so the speed holds steady.
			if (distanceMoved <= easeInDistance) {
				currentSpeed += movementSettings.acceleration * Time.deltaTime * movementSpeedMultiplier;
			} else if (movementPolyCurve.length - distanceMoved <= easeOutDistance) {
				// The stop sound plays once, on the first frame of braking.
				if (!hasStartedStopping) {
					hasStartedStopping = true;
					if (!string.IsNullOrEmpty(movementSettings.stopSoundPath)) {
						audioService.PlayFX(movementSettings.stopSoundPath, transform, 1f, false, false);
					}
				}
				currentSpeed -= movementSettings.deceleration * Time.deltaTime * movementSpeedMultiplier;
			}
			
			// Make sure we never hit 0 or beyond max speed at any time
			currentSpeed = Mathf.Clamp(currentSpeed, 0.1f, movementSettings.maxSpeed * movementSpeedMultiplier);
			// Distance is integrated from speed; the 0.1 floor keeps the unit creeping forward
			// until the curve's end is reached.
			distanceMoved += currentSpeed * Time.deltaTime;
			
			float u = Mathf.Clamp01(distanceMoved / movementPolyCurve.length);
			// Looking 0.2 units ahead along the curve turns the unit toward its direction of
			// travel.
			float lookU = Mathf.Clamp01((distanceMoved + 0.2f) / movementPolyCurve.length);
			transform.position = movementPolyCurve.Evaluate(u);
			transform.LookAt(movementPolyCurve.Evaluate(lookU), Vector3.up);
			// Keeps only yaw so slopes in the curve never tilt the unit.
			transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
			float distanceFromEnd = Vector3.Distance (endPosition, transform.position);
			// The walk animation ends just before arrival, so the unit settles into idle as it
			// stops.
			if (distanceFromEnd < movementSettings.maxSpeed * stopWalkDistance) {
				animator.SetBool ("is_moving", false);
			}
			
			if (movementData.moveCamera) {
				matchCameraService.FollowCurve(movementPolyCurve, u);
			}
			
			yield return null;
		}

		// Loot pickup runs as a separate coroutine and is not waited for.
		if (movementData.collectedLoot != null) {
			StartCoroutine(HandleLootPickupCoroutine(unitView.associatedUnit.owner, movementData.collectedLoot, movementData.initialFunds, movementData.finalFunds));
			audioService.PlayFX("Sounds/ui/pickshiny", transform, 1f, false, false);
		}

		isMovingAlongPath = false;
		animator.SetBool ("is_moving", false);
		// Listeners are signalled before the move sound and movement particles are stopped.
		completedMoveSignal.Dispatch();
		UpdateIdleEffect (true);
		if (moveSoundSource != null) {
			audioService.Stop(moveSoundSource);
		}
		if (movementEffect != null) {
			movementEffect.Stop();
        }
	}

	/// <summary>
	/// Sends the collection signal with both fund values first, waits for the pickup animation,
	/// then starts destroying the loot object.
	/// </summary>
	public IEnumerator HandleLootPickupCoroutine(PlayerStateModel collectedByPlayer, LootModel loot, int initialFunds, int finalFunds) {
		GameObject lootGo = lootGameObjectService.GetGameObject(loot);
		LootPickupView lootPickupView = lootGo.GetComponent<LootPickupView>();

		LootCollectedSignalParams p = new LootCollectedSignalParams {
			collectedByPlayer = collectedByPlayer,
			loot = loot,
			initialFunds = initialFunds,
			finalFunds = finalFunds
		};
		lootCollectedSignal.Dispatch(p);
		yield return StartCoroutine(lootPickupView.PlayPickupAnimationCoroutine());

		StartCoroutine(lootGameObjectService.DestroyGameObject(loot));
	}

	/// <summary>
	/// Builds an order-3 spline from the first tile, the midpoint of each consecutive pair and the
	/// last tile: tiles A, B, C give A, mid(A,B), mid(B,C), C, so inner tile centres are not
	/// themselves points on the list.
	/// </summary>
	UniformPolyCurve TileCollectionToPolyCurve(TileModelCollection tiles) {
		UnitMovementType movementType = unitView.associatedUnit.movementTypeFlag;
		NURBSpline pathCurve = new NURBSpline();
		pathCurve.order = 3;

		for (int i = 0; i < tiles.Count; i++) {
			if (i == 0) {
				pathCurve.AppendPoint(gridService.TileToWorld(tiles[i].position, movementType));
			} else {
				// Prepending midpoint
				Vector3 currentPoint = gridService.TileToWorld(tiles[i - 1].position, movementType);
				Vector3 nextPoint = gridService.TileToWorld(tiles[i].position, movementType);
				Vector3 midPoint = (currentPoint + nextPoint) / 2.0f;
				pathCurve.AppendPoint(midPoint);

				// End point
				if (i == tiles.Count - 1) {
					pathCurve.AppendPoint(nextPoint);
				}
			}
		}
		return new UniformPolyCurve(pathCurve, 8, 0.2f);
	}
}

} // namespace RalveZa
