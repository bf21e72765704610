/*
 * Declares a versioned keyed data provider of movement costs, looked up by terrain and
 * movement-type strings.
 */
using System.Collections.Generic;
using RalveZa;

namespace RalveZa
{
    public interface IMovementCostDataProvider : IVersionedKeyedGameDataProvider<
        Dictionary<string, UnitGroupMovementCostVO>>
    {
        UnitGroupMovementCostVO GetCost(string terrain, string movementType);
    }
}
