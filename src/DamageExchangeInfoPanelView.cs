/*
 * Renders a two-sided attack preview from a DamagePreviewPanelSignalParams. UpdateDamageInfo
 * pushes the friend and enemy colours into both unit panels, shows HP before and after the
 * exchange, swaps the after-HP label for a death marker when a unit drops to zero or below, and
 * sets attack-type icons. It tints damage labels, icons and chassis sprites yellow when the attack
 * or counterattack is boosted. Contents are hidden on every enable.
 */
using strange.extensions.mediation.impl;
using RalveZa;
using UnityEngine;

namespace RalveZa
{
	public class DamageExchangeInfoPanelView : View
	{
		public GameObject contents;
		public UnitInfoBasicView defenderPanelView;
		public UnitInfoBasicView attackerPanelView;
		public InfoPanelPresentableView presentable;
		public UIWidget secondaryInfoPanel;
		public InputDetectable inputDetectable;
		public GameObject boostedIndicator;
		public GameObject boostedCounterattackIndicator;

		public UISprite attackerAttackTypeIcon;
		public UISprite defenderAttackTypeIcon;

		public UISprite attackerBackingSprite;
		public UISprite defenderBackingSprite;

		public LocalizedLabel attackerHpBefore;
		public LocalizedLabel attackerHpAfter;
		public GameObject attackerDeathIndicator;
		public LocalizedLabel defenderHpBefore;
		public LocalizedLabel defenderHpAfter;
		public GameObject defenderDeathIndicator;
		[SerializeField]
		private LocalizedLabel attackerDamageLabel;
		public LocalizedLabel defenderDamageLabel;
		public LocalizedLabel defenderEffectLabel;

		public Color friendColor;
		public Color enemyColor;

		private DamagePreviewPanelSignalParams _damageParams;

		protected void OnEnable()
		{
			contents.SetActive (false);
		}

		string GetAttackTypeIcon(AttackComponentModel attack)
		{
			// Only a_agile and a_heavy map to named icons; a_balanced yields the same empty sprite
			// name as an unmatched type.
			string name = string.Empty;
			switch(attack.attack_type)
			{
				case "a_agile":
					name = "icon_attack_light";
					break;
				case "a_balanced":
					name = "";
					break;
				case "a_heavy":
					name = "icon_attack_heavy";
					break;
			}
			return name;
		}



		public void UpdateDamageInfo(DamagePreviewPanelSignalParams damageParams, bool isBoosted, bool isCounterattackBoosted)
		{
			_damageParams = damageParams;
			
			attackerPanelView.friendColor = friendColor;
			attackerPanelView.enemyColor = enemyColor;
			defenderPanelView.friendColor = friendColor;
			defenderPanelView.enemyColor = enemyColor;
			// Backings use half of each colour's RGB with full alpha, e.g. a friend colour of (1,
			// 0.6, 0.2) gives (0.5, 0.3, 0.1).
			attackerBackingSprite.color = new Color(friendColor.r/2f, friendColor.g/2f, friendColor.b/2f);
			defenderBackingSprite.color = new Color(enemyColor.r/2f, enemyColor.g/2f, enemyColor.b/2f);
			
			attackerPanelView.UpdateUnitInfo (_damageParams.attackerUnit, -1, friendColor);
			defenderPanelView.UpdateUnitInfo (_damageParams.defenderUnit, -1, enemyColor);
			// HP before the exchange is rebuilt as new HP plus damage taken: a defender left at 3
			// after taking 5 shows 8 before and 3 after.
			attackerHpBefore.SetLabel((_damageParams.newAttackerHp + _damageParams.finalDamageDealtToAttacker).ToString());
			attackerHpAfter.SetLabel(_damageParams.newAttackerHp.ToString());
			defenderHpBefore.SetLabel((_damageParams.newDefenderHp + _damageParams.finalDamageDealtToDefender).ToString());
			defenderHpAfter.SetLabel(_damageParams.newDefenderHp.ToString());
			attackerDamageLabel.localizedText = damageParams.finalDamageDealtToAttacker.ToString();
			defenderDamageLabel.localizedText = damageParams.finalDamageDealtToDefender.ToString();

			// At zero or below the after-HP label gives way to the death marker, and a dead
			// defender shows 0 counter damage to the attacker.
			if (_damageParams.newDefenderHp <= 0) {
				defenderHpAfter.gameObject.SetActive(false);
				defenderDeathIndicator.SetActive(true);
				attackerDamageLabel.SetLabel("0");
			}else{
				defenderHpAfter.gameObject.SetActive(true);
				defenderDeathIndicator.SetActive(false);
			}
			if (_damageParams.newAttackerHp <= 0) {
				attackerHpAfter.gameObject.SetActive(false);
				attackerDeathIndicator.SetActive(true);
			}else{
				attackerHpAfter.gameObject.SetActive(true);
				attackerDeathIndicator.SetActive(false);
			}

			attackerAttackTypeIcon.spriteName = GetAttackTypeIcon(_damageParams.attackModelForAttackAgainstDefender);
			// A null counter-attack model means no counterattack, so the defender's icon is
			// hidden.
			if(_damageParams.attackModelForAttackAgainstAttacker != null)
			{
				defenderAttackTypeIcon.gameObject.SetActive(true);
				defenderAttackTypeIcon.spriteName = GetAttackTypeIcon(_damageParams.attackModelForAttackAgainstAttacker);
			}
			else
			{
				defenderAttackTypeIcon.gameObject.SetActive(false);
			}

			// A boosted attack turns the defender's damage label, the attacker's type icon and the
			// defender's chassis yellow; otherwise they return to white and the side colours.
			if(isBoosted)
			{
				defenderDamageLabel.GetComponent<UILabel>().color = Color.yellow;
				attackerAttackTypeIcon.color = Color.yellow;
				defenderPanelView.chassisTypeSprite.color = Color.yellow;
				if(boostedIndicator != null) boostedIndicator.SetActive(true);
			}
			else
			{
				defenderDamageLabel.GetComponent<UILabel>().color = Color.white;
				attackerAttackTypeIcon.color = friendColor;
				defenderPanelView.chassisTypeSprite.color = defenderPanelView.enemyColor;
				if(boostedIndicator != null) boostedIndicator.SetActive(false);
			}

			// Each branch sets every tinted element, so colours from a previous preview never
			// carry over.
			if(isCounterattackBoosted && _damageParams.newDefenderHp > 0) // Don't set the boosted color if the defender is dead.
			{
				attackerDamageLabel.GetComponent<UILabel>().color = Color.yellow;
				defenderAttackTypeIcon.color = Color.yellow;
				attackerPanelView.chassisTypeSprite.color = Color.yellow;
				if(boostedCounterattackIndicator != null) boostedCounterattackIndicator.SetActive(true);
			}
			else
			{
				attackerDamageLabel.GetComponent<UILabel>().color = Color.white;
				defenderAttackTypeIcon.color = enemyColor;
				attackerPanelView.chassisTypeSprite.color = attackerPanelView.friendColor;
				if(boostedCounterattackIndicator != null) boostedCounterattackIndicator.SetActive(false);
			}
		}
	}
}
