/*
 * Enumerates match types, reserving 0 for INVALID so that an uninitialized field reads as INVALID.
 */
namespace RalveZa
{
    public enum MatchTypeEnum
    {
        INVALID = 0,
        PVP = 1,
        CPU = 2,
        PNP = 3
    }
}
