/*
 * Declares a damage preview signal, a unit info signal that carries a unit and a flag, and the
 * preview's parameter object. The full constructor stores both units, their attack models and the
 * raw damage. Only when showPanel is true does it also work out each unit's hp after the exchange
 * and the damage that actually lands once hp is clamped at zero.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa {
    public class DamagePreviewPanelSignal : Signal<DamagePreviewPanelSignalParams>
    {
        
    }

    public class UnitInfoPanelSignal : Signal<UnitModel, bool>
    {

    }

    public class DamagePreviewPanelSignalParams
    {
        /// <summary>
        /// Raw damage may exceed a unit's hp, and the derived fields clamp it. Example: attacker hp
        /// 10 and damageToAttacker 15 give newAttackerHp max(0, -5) = 0, so
        /// finalDamageDealtToAttacker is 10 - 0 = 10.
        /// </summary>
        public DamagePreviewPanelSignalParams(UnitModel attackerUnit, UnitModel defenderUnit, AttackComponentModel attackModelForAttackAgainstAttacker, int damageToAttacker, AttackComponentModel attackModelForAttackAgainstDefender, int damageToDefender, bool showPanel = false)
        {
            this.attackerUnit = attackerUnit;
            this.defenderUnit = defenderUnit;
            this.attackModelForAttackAgainstAttacker = attackModelForAttackAgainstAttacker;
            this.damageToAttacker = damageToAttacker;
            this.attackModelForAttackAgainstDefender = attackModelForAttackAgainstDefender;
            this.damageToDefender = damageToDefender;

            this.showPanel = showPanel;

            // With showPanel false, the four derived fields keep their default of 0 and neither
            // unit's hp is read.
            if(!showPanel)
            {
                return;
            }

            newAttackerHp = Mathf.Max( 0, attackerUnit.hp - damageToAttacker );
            finalDamageDealtToAttacker = attackerUnit.hp - newAttackerHp;

            newDefenderHp = Mathf.Max( 0, defenderUnit.hp - damageToDefender );
            finalDamageDealtToDefender = defenderUnit.hp - newDefenderHp;
        }

        /// <summary>
        /// Sets only the flag; every unit, model, damage and derived field stays at its default.
        /// </summary>
        public DamagePreviewPanelSignalParams(bool showPanel = false)
        {
            this.showPanel = showPanel;
        }

        public UnitModel attackerUnit;
        public UnitModel defenderUnit;
        public AttackComponentModel attackModelForAttackAgainstAttacker;
        public int damageToAttacker;
        public AttackComponentModel attackModelForAttackAgainstDefender;
        public int damageToDefender;
        public bool showPanel;

        /// <summary>
        /// These four are filled only by the full constructor when showPanel is true, and are 0
        /// otherwise.
        /// </summary>
        public int finalDamageDealtToAttacker;
        public int finalDamageDealtToDefender;
        public int newAttackerHp;
        public int newDefenderHp;
    }
}
