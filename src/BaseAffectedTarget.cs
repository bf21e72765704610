/*
 * Holds the unit, owner and tile a command affected, plus the status effect changes recorded for
 * that target.
 */
using UnityEngine;

namespace RalveZa
{
    public class BaseAffectedTarget
    {
        #region Functional properties

        public UnitModel targetUnit;

        public PlayerStateModel targetOwner;

        public TileModel targetTile;

		#endregion
        #region Status Effects

        public EffectChanges targetEffectChanges = new EffectChanges();

		#endregion
    }
}
