/*
 * Drives the attack-preview panel from two signals. The show signal makes the contents visible,
 * presents the panel if it is hidden, sets aura stat bonuses for both units, picks HUD colours
 * from each unit's owner, then hands the data to the view and sets the defender's effect and
 * damage labels. The hide signal animates the panel away if it is presented, or just deactivates
 * its contents.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using RalveZa;
using strange.extensions.meta.api;

namespace RalveZa
{
	public class DamageExchangeInfoPanelMediator : ListenerMediator
	{
		[Inject]
		public DamageExchangeInfoPanelView view { get; set; }

		[Inject]
		public IAuraService auraService { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<ComponentEffectVO> componentEffectData { get; set; }

		[Inject]
		public ShowUnitDamageExchangeSignal showUnitDamageExchangeSignal { get; set; }

		[Inject]
		public HideUnitDamageExchangeSignal hideUnitDamageExchangeSignal { get; set; }

		[Inject]
		public IPlayerColorService playerColorService { get; set; }
		
		protected override void RegisterListeners()
		{
			base.RegisterListeners ();

			RegisterListener<DamagePreviewPanelSignalParams, bool, bool>(showUnitDamageExchangeSignal, OnShowDamageExchange);
			RegisterListener(hideUnitDamageExchangeSignal, OnHideDamageExchange);
		}

		void SetBonuses(UnitInfoBasicView basicView, UnitModel unit)
		{
			// Each aura query returns the bonus and fills an indicator status through its out
			// parameter; the three pairs go to the panel together.
			AuraIndicatorStatus armorIndicatorStatus;
			int armorBonus = auraService.GetArmorBonus(unit, out armorIndicatorStatus);
			AuraIndicatorStatus attackIndicatorStatus;
			int attackBonus = auraService.GetAttackBonus(unit, out attackIndicatorStatus);
			AuraIndicatorStatus movementIndicatorStatus;
			int movementBonus = auraService.GetMovementBonus(unit, out movementIndicatorStatus);

			basicView.SetStatBonuses(armorBonus, armorIndicatorStatus,
										attackBonus, attackIndicatorStatus,
										movementBonus, movementIndicatorStatus);
		}

		private void OnShowDamageExchange(DamagePreviewPanelSignalParams damageParams, bool isBoosted, bool isCounterattackBoosted)
		{
			view.contents.gameObject.SetActive (true);

			// Presents only from the Hidden or Null state, so repeated show signals while visible
			// just refresh the data.
			if(view.presentable.state == PresentState.Hidden || view.presentable.state == PresentState.Null)
			{
				view.presentable.PresentView(true);
			}
			SetBonuses(view.attackerPanelView, damageParams.attackerUnit);
			SetBonuses(view.defenderPanelView, damageParams.defenderUnit);
			// Colours are set before UpdateDamageInfo, which reads them; the attacker's owner
			// always gets the friend colour and the defender's owner the enemy colour.
			view.friendColor = playerColorService.GetPlayerHUDColor(damageParams.attackerUnit.owner);
			view.enemyColor = playerColorService.GetPlayerHUDColor(damageParams.defenderUnit.owner);
			view.UpdateDamageInfo (damageParams, isBoosted, isCounterattackBoosted);
			// Runs after UpdateDamageInfo, so its label settings are the last applied.
			SetAttackerDamageOrEffect(damageParams);
		}

		private void SetAttackerDamageOrEffect(DamagePreviewPanelSignalParams damageParams)
		{
			bool effectSet = false;
			string effect = string.Empty;
			// Each effect is looked up by id in the keyed game data; when several are
			// damage-over-time, stun or slow, the last one in the list sets the text.
			foreach(var effectData in damageParams.attackModelForAttackAgainstDefender.effectTargetData)
			{
				IComponentEffectModel effectModel = effectData.effect;
				string duration = effectModel.duration.ToString();
				ComponentEffectVO effectVO = componentEffectData.GetKeyedData()[effectModel.effectId];
				if(effectVO is DamageOverTimeComponentEffectVO)
				{
					DamageOverTimeComponentEffectVO damageOverTimeVO = effectVO as DamageOverTimeComponentEffectVO;
					string damageValue = damageOverTimeVO.damage_burn.ToString();
					effect = Localization.Format("UNIT_DAMAGE_DESC", damageValue, duration);
					effectSet = true;
				}
				else if(effectVO is StunComponentEffectVO)
				{
					effect = Localization.Format("UNIT_STUN_DESC", duration);
					effectSet = true;
				}
				else if(effectVO is SlowComponentEffectVO)
				{
					SlowComponentEffectVO slowDownVO = effectVO as SlowComponentEffectVO;
					string damageValue = slowDownVO.move_points.ToString();
					effect = Localization.Format("Slowed by {0} for {1} turns", damageValue, duration);
					effectSet = true;
				}
			}

			// The effect label is shown only when an effect matched; the damage label ends up
			// active either way, showing the damage dealt to the defender.
			if(effectSet)
			{
				view.defenderEffectLabel.gameObject.SetActive(true);
				view.defenderDamageLabel.gameObject.SetActive(false);
				view.defenderEffectLabel.SetLabel(effect);
			}
			else
			{
				view.defenderEffectLabel.gameObject.SetActive(false);
			}

			view.defenderDamageLabel.gameObject.SetActive(true);
			view.defenderDamageLabel.localizedText = damageParams.damageToDefender.ToString();
		}

		private void OnHideDamageExchange()
		{
			if(moreInfoShown) view.presentable.HideSecondaryInfo(view.secondaryInfoPanel, true);
			// If the panel is not in the Presented state, its contents are switched off directly
			// without an animation.
			if(view.presentable.state == PresentState.Presented)
			{
				view.presentable.HideView(true);
			}
			else
			{
				view.contents.gameObject.SetActive(false);
			}
		}

		private bool moreInfoShown = false;
	}
}
