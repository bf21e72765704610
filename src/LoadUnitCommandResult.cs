/*
 * Adds the unit that loaded another unit to the move-or-act result.
 */
using UnityEngine;

namespace RalveZa
{
    public class LoadUnitCommandResult : MoveOrActCommandResult
    {
        public UnitModel loaderUnit;
    }
}
