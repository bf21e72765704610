/*
 * Declares a promotion upgrade (parameter 0) and a killing unit (parameter 1), with an effect
 * factory and a unit view service injected. Nothing in the shown code reads these.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using strange.extensions.signal.impl;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    /// <summary>
    /// Execute completes at once without touching the unit or the promotion.
    /// </summary>
    [TriggerAction("ApplyPromotion", "ApplyPromotion", "Unit", "ApplyPromotion.", "ApplyPromotion ({0}) to unit ({1})")]
    public class ApplyPromotionAction : TriggerAction
    {
        [Inject]
        public IComponentEffectFactory effectFactory { get; set; }

        [Inject]
        public IGameObjectService<UnitModel> unitViewService { get; set; }

        /// <summary>
        /// The index in the TriggerParam attribute and the one passed to GetParamValue must match.
        /// Here both are 0, and the value is read as an UpgradeVO.
        /// </summary>
        [TriggerParam(0, "Promotion upgrade")]
        private UpgradeVO promotionVO
        {
            get
            {
                return GetParamValue<UpgradeVO>(0);
            }
        }

        [TriggerParam(1, "KillingUnit")]
        private UnitModel killingUnit
        {
            get
            {
                return GetParamValue<UnitModel>(1);
            }
        }

        public override IEnumerator Execute()
        {
            yield break;
        }
        
        private void ApplyPromotion(string promotionTestStatusEffect, UnitModel unit)
        {
        }
    }
}
