/*
 * Enumerates unit actions with explicit values, reserving 0 for ERROR so that an unset identifier
 * reads as ERROR.
 */
namespace RalveZa
{
    public enum UnitActionIdentifier
    {
        ERROR               = 0,
        ATTACK              = 1,
        CANCEL              = 2,
        CONFIRM             = 3,
        SELECT              = 4,
        CREATE              = 5,
        LOAD                = 6,
        MOVE                = 7,
        UNLOAD              = 8,
        WAIT                = 9,
        AFFECT              = 10,
        FUNDS_GENERATE      = 11,
        /// <summary>
        /// Values run contiguously from 0 to 12 with no gaps.
        /// </summary>
        AURA                = 12
    }
}
