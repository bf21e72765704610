/*
 * Enumerates trail kinds, with Generic first at value 0.
 */
namespace RalveZa
{
    public enum TrailType
    {
        Generic,
        SoftCurrency,
        HardCurrency,
        Points,
        Funds,
        XP
    }
}
