/*
 * Frenzy effect that grants bonus actions, counted in its stored extra data. InitEffect starts the
 * counter at bonus_actions + 1, DecCounter lowers it, and each update sets inFrenzy to whether any
 * count remains; IsInFrenzy reads that flag. Extra data is read as a fresh deserialized copy, so
 * each change is written back with UpdateExtraData. UpdateFrenzyEffect clears the attacker's
 * movedThisTurn flag.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace RalveZa
{
    [ComponentEffect("frenzy")]
    public class FrenzyComponentEffectModel : ComponentEffectModel<FrenzyStatusEffectExtraData>
    {
        public const string FRENZY_ID = "frenzy";

        public int bonusActions { get; private set; }

        public override void Init(ComponentEffectVO effectVo)
        {
            base.Init(effectVo);
            var rvo = (FrenzyComponentEffectVO)effectVo;
            bonusActions = rvo.bonus_actions;
        }

        protected override FrenzyStatusEffectExtraData InitEffect(UnitModel targetUnit)
        {
            FrenzyStatusEffectExtraData extraData = new FrenzyStatusEffectExtraData();
            // Example: bonus_actions of 2 starts the counter at 3. inFrenzy stays false until the
            // first update.
            extraData.bonusActionsLeft = bonusActions + 1;
            extraData.inFrenzy = false;
            return extraData;
        }

        public void DecCounter(UnitStatusEffectModel statusEffect)
        {
            FrenzyStatusEffectExtraData extraData = statusEffect.GetExtraData<FrenzyStatusEffectExtraData>();
            // Floors at zero: 1 becomes 0, and 0 stays 0.
            extraData.bonusActionsLeft = extraData.bonusActionsLeft > 0 ? extraData.bonusActionsLeft - 1 : 0;
            statusEffect.UpdateExtraData(extraData);
        }

        public override void ApplyEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn)
        {
            FrenzyStatusEffectExtraData extraData = statusEffect.GetExtraData<FrenzyStatusEffectExtraData>();
            // A counter that reaches 0 turns the flag off only on the next update, not inside
            // DecCounter.
            extraData.inFrenzy = extraData.bonusActionsLeft > 0;
            statusEffect.UpdateExtraData(extraData);
        }

        /// <summary>
        /// Takes the unit, not the status entry, and only resets its movedThisTurn flag.
        /// </summary>
        public void UpdateFrenzyEffect(UnitModel attackingUnit)
        {
            attackingUnit.movedThisTurn = false;
        }

        public bool IsInFrenzy(UnitStatusEffectModel statusEffect)
        {
            FrenzyStatusEffectExtraData extraData = statusEffect.GetExtraData<FrenzyStatusEffectExtraData>();
            return extraData.inFrenzy;
        }

        /// <summary>
        /// Nothing was changed on the unit, so there is nothing to undo.
        /// </summary>
        protected override void RemoveEffect(UnitModel targetUnit, FrenzyStatusEffectExtraData extraData)
        {
        }

    }

    public class FrenzyStatusEffectExtraData
    {
        public int bonusActionsLeft;
        public bool inFrenzy;
    }
}
