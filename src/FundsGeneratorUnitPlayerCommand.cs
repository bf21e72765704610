/*
 * Adds the named funds-generator component's amount to the unit owner's funds and marks the unit
 * as moved this turn. Init chooses the component by id.
 */
using UnityEngine;

namespace RalveZa
{
    public class FundsGeneratorUnitPlayerCommand : MoveOrActUnitPlayerCommand<FundsGeneratorCommandResult>
    {
        public string generatorCompId { get; private set; }

        public FundsGeneratorUnitPlayerCommand Init(string generatorComp)
        {
            generatorCompId = generatorComp;
            return this;
        }

        protected override FundsGeneratorCommandResult Execute(MatchModel match, FundsGeneratorCommandResult result)
        {
            UnitModel unit = result.unit;
            FundsGeneratorComponentModel fundsGenComp = unit.GetComponent<FundsGeneratorComponentModel>(generatorCompId);
            PlayerStateModel owner = unit.owner;

            // For example, 300 funds plus a generator amount of 150 records 300 before and 450
            // after.
            result.initialPlayerFunds = owner.funds;
            owner.funds += fundsGenComp.funds;
            unit.movedThisTurn = true;
            result.affectedPlayer = owner;
            result.finalPlayerFunds = owner.funds;
            return result;
        }
    }
}
