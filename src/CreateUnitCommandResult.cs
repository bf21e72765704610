/*
 * Carries what creating a unit changed: the new unit, the player charged, funds before and after,
 * aura deltas and any global effect. The visual command replays or reverses it from these fields.
 * The constructor starts the delta list empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class CreateUnitCommandResult : BasePlayerCommandResult
    {
        public UnitModel unitCreated;

        public PlayerStateModel affectedPlayerState;

        public int warFundsInitialValue;
        public int warFundsFinalValue;

        public List<AuraVisualDelta> auraVisualDeltas;

        public EffectTuple globalStatusEffect;

        public bool isNewlyDeploying;
        public bool deployedFromTrigger;

        public CreateUnitCommandResult()
        {
            auraVisualDeltas = new List<AuraVisualDelta>();
        }

        /// <summary>
        /// Overridden to ensure input remains disabled while creating a unit.
        /// </summary>
        public override bool visualsDisableInput => true;
    }
}
