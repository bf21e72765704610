/*
 * Shows four stat bars for a unit (health, strength, defense and movement) in one of three ways.
 * After an upgrade it highlights the new values; with no preview unit it sets plain values through
 * a shared setter utility; with a preview unit it shows current values against preview values.
 * Strength is taken as the highest damage among the unit's attack components, for both the unit
 * and its preview.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{

    public class UnitUpgradesStatsContainerView : View, IUnitStatsView
    {
        public UnitUpgradesUnitStatBarView healthStatBar;
        public UnitUpgradesUnitStatBarView strengthStatBar;
        public UnitUpgradesUnitStatBarView defenseStatBar;
        public UnitUpgradesUnitStatBarView movementStatBar;


        public IStatsSettable healthStat
        {
            get
            {
                return healthStatBar;
            }
        }

        public IStatsSettable strengthStat
        {
            get
            {
                return strengthStatBar;
            }
        }

        public IStatsSettable defenseStat
        {
            get
            {
                return defenseStatBar;
            }
        }

        public IStatsSettable movementStat
        {
            get
            {
                return movementStatBar;
            }
        }

        /// <summary>
        /// The remaining stats of the interface have no bar in this container and return null.
        /// </summary>
        public IStatsSettable pointValueStat => null;

        public IStatsSettable deployCost => null;

        public IStatsSettable lootValue => null;

        public void UpdateStats(ComponentedUnitModel unit, ComponentedUnitModel previewDiffUnit = null, bool upgradeApplied = false)
        {
            UnitModel baseStats = unit.unitModel;

            List<AttackComponentModel> attackComponents = unit.GetAttackComponents();
            // With no attack components strength is 0. With damages of 3 and 7 it is 7.
            int damage = attackComponents.Count > 0 ? attackComponents.Max(c => c.damage) : 0;

            // upgradeApplied takes priority, so when it is true any previewDiffUnit passed in is
            // ignored.
            if (upgradeApplied)
            {
                healthStatBar.HighlightUpgraded(baseStats.hpMax);
                strengthStatBar.HighlightUpgraded(damage);
                defenseStatBar.HighlightUpgraded(baseStats.armor);
                movementStatBar.HighlightUpgraded(baseStats.movePoints);
            }
            else
            {
                if (previewDiffUnit == null)
                {
                    StatSetterViewUtil.SetUpdatedValues(baseStats, damage, 0, this);
                }
                else
                {
                    List<AttackComponentModel> previewAttackComponents = previewDiffUnit.GetAttackComponents();
                    // The preview's strength is computed the same way, so the strength bar
                    // compares the two maxima like with like.
                    int previewDamage = previewAttackComponents.Count > 0 ? previewAttackComponents.Max(c => c.damage) : 0;

                    healthStatBar.UpdateValues(baseStats.hpMax, previewDiffUnit.unitModel.hpMax);
                    strengthStatBar.UpdateValues(damage, previewDamage);
                    defenseStatBar.UpdateValues(baseStats.armor, previewDiffUnit.unitModel.armor);
                    movementStatBar.UpdateValues(baseStats.movePoints, previewDiffUnit.unitModel.movePoints);
                }
            }
        }
    }
}
