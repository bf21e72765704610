/*
 * Enumerates the layers of a match grid, with Default as value 0.
 */
namespace RalveZa
{
    public enum MatchGridLayer
    {
        Default,
        SeaUnits,
        Path,
        Loot,
        GroundUnit,
    }
}
