/*
 * Holds several attack effects and delegates every lifecycle call to one of them, chosen per
 * attack component. Init runs the base Init, then looks up the entry whose attackComponentId
 * matches the model id, using the first entry if none matches. It instantiates that prefab as an
 * inactive child, injects it, initialises it with an optional custom locator, and relays its
 * onDamageEnemy through this view's own signal. When no effect was created, each forwarding method
 * does nothing. effectType depends on an active effect existing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.pool.api;

namespace RalveZa.AttackEffects
{
	public class CollectionAttackEffectView : AttackEffectView
	{
		[Inject(GameSceneInjection.INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder { get; set; }

		public List<AttackInfo> effectCollection;

		private AttackEffectView activeEffect;
		
		public override AttackEffectType effectType
		{
			get { return activeEffect.effectType; }
		}

		public override void Init(UnitView attacker, AttackComponentModel attackComponentModel, AffectedTarget[] targets, GamePieceView[] targetGamePieces, Transform locator, bool isEffectiveAttack)
		{
			base.Init(attacker, attackComponentModel, targets, targetGamePieces, locator, isEffectiveAttack);

			// The first matching entry wins, and later duplicates are ignored.
			var info = effectCollection.FirstOrDefault((i) => i.attackComponentId == attackComponentModel.id);

			if (info == null)
			{
				Logger.Warn(gameObject.GetPath() + " attack effect has no suitable effect for attackComponent " + attackComponentModel.id + ". Selecting first in list");
			}

			if (info == null && effectCollection.Count > 0)
			{
				info = effectCollection[0];
			}

			// This is only reached when the collection is empty. activeEffect then stays null, and
			// every forwarding method below becomes a no-op.
			if (info == null)
			{
				Logger.Error(gameObject.GetPath() + " attack effect has no suitable effect for attackComponent " + attackComponentModel);
				return;
			}

			// The first child of the attacker that matches customLocatorName replaces the passed
			// locator. With no match, the original locator is kept.
			var customLocator = locator;
			if (!string.IsNullOrEmpty(info.customLocatorName))
			{
				var locators = attacker.transform.FindChildrenBySearchPattern(info.customLocatorName);
				if (locators.Length > 0)
				{
					customLocator = locators[0];
				}
			}

			// The child is kept inactive and injected before its Init runs, because the base Init
			// uses the injected gridService.
			activeEffect = Instantiate(info.effectPrefab) as AttackEffectView;
			activeEffect.gameObject.SetActive(false);
			injectionBinder.injector.Inject(activeEffect);
			activeEffect.transform.parent = this.transform;
			activeEffect.transform.position = new Vector3(40, 0, 0);
			activeEffect.transform.localRotation = Quaternion.identity;
			activeEffect.Init(attacker, attackComponentModel, targets, targetGamePieces, customLocator, isEffectiveAttack);

			// Relays the child's hits, so listeners on this view hear them from whichever child
			// was chosen.
			activeEffect.onDamageEnemy.AddListener(OnDamageEnemy);
			
			// An optional clip name switches the attacker's attack animation to the one that suits
			// the chosen effect.
			if (!string.IsNullOrEmpty(info.attackClipName))
			{
				attacker.SetCurrentAttackAnim(info.attackClipName);
			}
		}

		private void OnDamageEnemy()
		{
			onDamageEnemy.Dispatch();
		}

		public override void StartCharging()
		{
			if (activeEffect == null)
				return;

			activeEffect.StartCharging();
		}

		public override void StartEffect()
		{
			if (activeEffect == null)
				return;

			// The child stays hidden through Init and charging, and is shown only when the effect
			// starts.
			activeEffect.gameObject.SetActive(true);
			activeEffect.StartEffect();
		}

		public override void TriggerImpact()
		{
			if (activeEffect == null)
				return;

			activeEffect.TriggerImpact();
		}

		public override void StopEffect()
		{
			if (activeEffect == null)
				return;

			activeEffect.StopEffect();
		}

		public override void OnAnimEnded()
		{
			if (activeEffect == null)
				return;

			activeEffect.OnAnimEnded();
		}


		[Serializable]
		public class AttackInfo
		{
			public string attackComponentId;
			public string attackClipName;
			public string customLocatorName;
			public AttackEffectView effectPrefab;
		}

	}
}
