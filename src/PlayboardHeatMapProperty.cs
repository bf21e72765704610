/*
 * Enumerates heat map properties in two groups of three: the ally values are 0 to 2 and the enemy
 * values are 3 to 5.
 */
namespace RalveZa
{
    public enum PlayboardHeatMapProperty
    {
        AllyUnits,
        AllyBuildings,
        AllyPresence,

        EnemyUnits,
        EnemyBuildings,
        EnemyPresence
    }
}
