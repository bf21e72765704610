/*
 * Fills a weapon panel for a unit from its first attack component. The attack type becomes the
 * weapon name, and for each of six target groups the panel shows the combat table multiplier. A
 * unit without attack components shows the localized NO_ATTACK text in every label.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitWeapon : View
    {
        /// <summary>
        /// Index order pairs with the labels below: 0 infantry, 1 vehicle, 2 airplane, 3
        /// helicopter, 4 ship, 5 submarine. Reordering changes which label gets which multiplier.
        /// </summary>
        static readonly string[] unitGroups = {"infantry_light", "vehicle_light", "plane", "heli", "ship_light", "sub"};

        public UILabel weaponNameLabel;
        public UILabel infantryLabel;
        public UILabel vehicleLabel;
        public UILabel airplaneLabel;
        public UILabel helicopterLabel;
        public UILabel shipLabel;
        public UILabel submarineLabel;

        public void SetUnit(UnitModel unitModel, ICombatTableDataProvider combatTableData)
        {
            List<AttackComponentModel> attackComponentModels = unitModel.GetAttackComponents();

            if (attackComponentModels.Count > 0)
            {
                // Only the first attack component is shown; any others are ignored.
                AttackComponentModel attackComponentModel = attackComponentModels[0];
                weaponNameLabel.text = attackComponentModel.attack_type;

                // Each multiplier is looked up by attack type and group name and written as plain
                // text.
                infantryLabel.text = string.Format("{0}",combatTableData.GetCombatRelationshipMultiple(attackComponentModel.attack_type, unitGroups[0]));
                vehicleLabel.text = string.Format("{0}",combatTableData.GetCombatRelationshipMultiple(attackComponentModel.attack_type, unitGroups[1]));
                airplaneLabel.text = string.Format("{0}",combatTableData.GetCombatRelationshipMultiple(attackComponentModel.attack_type, unitGroups[2]));
                helicopterLabel.text = string.Format("{0}", combatTableData.GetCombatRelationshipMultiple(attackComponentModel.attack_type, unitGroups[3]));
                shipLabel.text = string.Format("{0}", combatTableData.GetCombatRelationshipMultiple(attackComponentModel.attack_type, unitGroups[4]));
                submarineLabel.text = string.Format("{0}", combatTableData.GetCombatRelationshipMultiple(attackComponentModel.attack_type, unitGroups[5]));
            }
            else
            {
                weaponNameLabel.text = Localization.Get("NO_ATTACK");
                infantryLabel.text = Localization.Get("NO_ATTACK");
                vehicleLabel.text = Localization.Get("NO_ATTACK");
                airplaneLabel.text = Localization.Get("NO_ATTACK");
                helicopterLabel.text = Localization.Get("NO_ATTACK");
                shipLabel.text = Localization.Get("NO_ATTACK");
                submarineLabel.text = Localization.Get("NO_ATTACK");
            }

            
        }
    }
}
