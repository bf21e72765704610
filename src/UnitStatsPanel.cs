/*
 * Fills a unit's health bar, health label and deploy cost label from its model.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitStatsPanel : MonoBehaviour
    {
        public UISprite healthBar;
        public LocalizedLabel healthLabel;

        public UISprite energyBar;
        public LocalizedLabel energyLabel;

        public LocalizedLabel deployCostLabel;

        public void SetUnitModel(UnitModel unitModel)
        {
            healthBar.fillAmount = unitModel.hp / (float) unitModel.hpMax;
            // {0:000} pads to three digits, so 45 of 120 HP shows 045/120, with a bar fill of
            // 0.375.
            healthLabel.SetLabel(string.Format("{0:000}/{1:000}", unitModel.hp, unitModel.hpMax));
            deployCostLabel.SetLabel(unitModel.deployCost.ToString());
        }
    }
}
