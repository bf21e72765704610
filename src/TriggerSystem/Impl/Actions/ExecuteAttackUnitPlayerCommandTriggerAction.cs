/*
 * Sets up an attack player command from a trigger. Init asks the combat calculations for the
 * attacking unit's best attack against the target. It then registers the attacker's uid for
 * movement and aims the command at the single target unit on its current tile, using that attack's
 * id.
 */
using System.Collections.Generic;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("ExecuteAttackUnitPlayerCommand", "Attack unit", "Unit", "Attack a unit.",
        "Attack ({1}) with ({0}).")]
    public class ExecuteAttackUnitPlayerCommandTriggerAction : ExecutePlayerCommandTriggerAction<AttackUnitPlayerCommand>
    {
        [Inject]
        public ICombatCalculations combatCalculations { get; set; }

        protected override void Init(AttackUnitPlayerCommand playerCommand)
        {
            AttackComponentModel attack = combatCalculations.GetBestAttack(attackingUnit, targetUnit);
            // Unlike the move action, no tile path is passed here, only the attacker's uid.
            playerCommand.InitMovement(attackingUnit.uid);
            // The target list holds exactly one uid, and the tile uid is read from the target's
            // current tile at the moment Init runs.
            playerCommand.Init(new List<int> { targetUnit.uid }, targetUnit.currentTile.uid, attack.id);
        }

        [TriggerParam(0, "Attacking unit")]
        UnitModel attackingUnit
        {
            get { return GetParamValue<UnitModel>(0); }
        }

        [TriggerParam(1, "Target unit")]
        UnitModel targetUnit
        {
            get { return GetParamValue<UnitModel>(1); }
        }
    }
}
