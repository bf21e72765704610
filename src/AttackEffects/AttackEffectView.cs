/*
 * Base class for attack visual effects. Init stores the attacker, the targets and the attacker's
 * attack settings, picks a main target position and its distance from the attacker, and swaps in
 * per-attacker sound overrides when they are set. Subclasses override the empty lifecycle hooks;
 * the base TriggerImpact only raises onDamageEnemy. The injected services must be set before Init,
 * because Init calls gridService.
 */
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.pool.api;
using strange.extensions.signal.impl;

namespace RalveZa.AttackEffects
{
	public abstract class AttackEffectView : MonoBehaviour
	{
		/// <summary>
		/// Raised with no arguments when a hit lands. The base raises it from TriggerImpact, and
		/// subclasses may raise it from their own timing instead.
		/// </summary>
		public readonly Signal onDamageEnemy = new Signal(); 
		
		[Inject]
		public IAttackEffectsAudioService audioService { get; set; }

		[Inject]
		public IMatchGridService gridService { get; set; }

		public Transform locator { get; private set; }

		[AssetResourcePathProperty("Assets/Resources/Sounds", ".wav")]
		public string emitSoundPath;

		[AssetResourcePathProperty("Assets/Resources/Sounds", ".wav")]
		public string impactSoundPath;

		public abstract AttackEffectType effectType { get; }

		public virtual int numHits { get { return 1; } }

		protected UnitView attackerView { get; private set; }
		protected AttackComponentModel attackComponentModel { get; private set; }
		protected AffectedTarget[] targets { get; private set; }
		protected GamePieceView[] targetGamePieces { get; private set; }
		protected UnitAttackSettingsVO effectSettings { get; private set; }
		protected Vector3 mainTargetPosition { get; set; }
		protected float mainTargetDistance { get; set; }
		protected bool isEffectiveAttack { get; private set; }

		public virtual void Init(UnitView attacker, AttackComponentModel attackComponentModel, AffectedTarget[] targets, GamePieceView[] targetGamePieces, Transform locator, bool isEffectiveAttack)
		{
			this.locator = locator;

			attackerView = attacker;
			this.attackComponentModel = attackComponentModel;
			this.targets = targets;
            this.targetGamePieces = targetGamePieces;
            effectSettings = attacker.prefabSettings.attackSettings;
			this.isEffectiveAttack = isEffectiveAttack;

			// A non-empty override from the attacker's settings replaces the path serialized on
			// the prefab. An empty override keeps the prefab value.
			if (!string.IsNullOrEmpty(effectSettings.emitSoundOverridePath))
				emitSoundPath = effectSettings.emitSoundOverridePath;

			if (!string.IsNullOrEmpty(effectSettings.impactSoundOverridePath))
				impactSoundPath = effectSettings.impactSoundOverridePath;

			// The main target defaults to the world position of the first target's tile. With an
			// empty targets array this indexing throws.
			mainTargetPosition = gridService.TileToWorld(this.targets[0].targetTile.position);
			// When game pieces are passed, the first piece's transform replaces the tile position,
			// so a piece that is off its tile centre is aimed at directly.
			if (targetGamePieces.Length > 0)
			{
				mainTargetPosition = targetGamePieces[0].transform.position;
			}
			mainTargetDistance = Vector3.Distance(attacker.transform.position, mainTargetPosition); 
		}

		/// <summary>
		/// Only turns t about the vertical axis. The look point takes t's own height, so t faces
		/// the attacker without pitching up or down.
		/// </summary>
		protected void FaceAttacker(Transform t)
		{
			Vector3 lookPos = attackerView.transform.position;
			lookPos.y = t.position.y;
			t.LookAt(lookPos, Vector3.up);
		}

		public virtual void StartCharging()
		{

		}

		public virtual void StartEffect()
		{

		}

		/// <summary>
		/// An override that does not call base does not raise onDamageEnemy here.
		/// </summary>
		public virtual void TriggerImpact()
		{
			onDamageEnemy.Dispatch();
		}

		public virtual void StopEffect()
		{
		}

		public virtual void OnAnimEnded()
		{
		}
	}
}
