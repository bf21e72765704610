/*
 * Enumerates ten tile highlight kinds, numbered 0 to 9, with None as the default.
 */
namespace RalveZa
{
    public enum TileHighlightType
    {
        None,
        Attack,
        AttackAOE,
        AttackRange,
        Move,
        Unload,
        Forest,
        Load,
        Highlight,
        TapHere
    }
}
