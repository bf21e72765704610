/*
 * Flags for movement domains, one bit each, so Ground | Sea gives 5 and None is 0.
 */
using System;

namespace RalveZa
{
    [Flags]
    public enum UnitMovementType
    {
        None,
        Ground  = 1 << 0,
        Air     = 1 << 1,
        Sea     = 1 << 2
    }
}
