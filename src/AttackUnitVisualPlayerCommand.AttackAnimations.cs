using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{
    public partial class AttackUnitVisualPlayerCommand
    {
        /// <summary>
        /// Plays the attacker's attack at all its targets, then each counter-attack at the attacker,
        /// one after the other. The impacts apply the damage, effects and destruction.
        /// </summary>
        protected IEnumerator PlayAttackAnimations()
        {
            yield return StartCoroutine(attackerUnitView.PlayAttackAnimCoroutine(commandResult.attackComponentUsed, commandResult.affectedTargets, affectedTiles, targetGamePieceViews, AttackImpactCallback));

            if (!anyUnitCounterAttacked)
            {
                yield break;
            }

            foreach (AffectedTarget counterAttacker in commandResult.affectedTargets.Where(t => t.targetCounterAttacked))
            {
                UnitView counterAttackerView = targetUnitViews.Find(v => v.associatedUnit.uid == counterAttacker.targetUnit.uid);
                if (counterAttackerView == null)
                {
                    continue;
                }

                // The attacker is the counter-attack's one target, going from its health before the
                // exchange to its health after it.
                AffectedTarget attackerAsTarget = new AffectedTarget
                {
                    targetUnit = attackerUnit,
                    targetOwner = attackerUnit.owner,
                    targetTile = attackerUnit.currentTile,
                    targetUnitInitialHealth = attackerInitialHealth,
                    targetUnitFinalHealth = attackerHealth
                };

                yield return StartCoroutine(counterAttackerView.PlayAttackAnimCoroutine(
                    counterAttacker.counterAttackComponentUsed,
                    new List<AffectedTarget> { attackerAsTarget },
                    new List<TileModel> { attackerUnit.currentTile },
                    new List<GamePieceView> { attackerUnitView },
                    finalImpact => CounterAttackImpactCallback(finalImpact, counterAttacker)));
            }
        }
    }
}
