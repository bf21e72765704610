using RalveZa.UnitRangeSystem;
using RalveZa;

/// <summary>
/// Works out which tiles a unit can reach and attack; Init must run before GetRangePaths.
/// </summary>
public class SwfUnitRangeGenerator : ISwfUnitRangeGenerator
{
    [Inject]
    public IMovementCostDataProvider movementCostData { get; set; }

    private UnitRangeGenerator<TileModel, UnitRange> unitRangeGenerator;
    private UnitRangeSearchSpaceInformation mapSearchSpace;

    public UnitRange GetRangePaths(UnitModel unit, TileModel startingTile, int movementPointPenalty = 0)
    {
        if (startingTile == null)
        {
            Logger.Error("Attempt to get range paths for " + unit + " in a null starting tile.");
            return null;
        }
        
        // The shared search space keeps the last unit, so it is set on every call.
        mapSearchSpace.UpdateUnit(unit);

        //All walkable tiles are under the same "path" here, since it's only counting the movement cost of the tiles you're on, not all of them.
        int walkingCostFromCurrentTile = unit.movePoints - movementPointPenalty;

        //Fire off the generator!
        return unitRangeGenerator.GetRangePaths(walkingCostFromCurrentTile, startingTile);
    }



    public void Init(GridModel grid)
    {
        mapSearchSpace = new UnitRangeSearchSpaceInformation(movementCostData, grid);

        unitRangeGenerator = new UnitRangeGenerator<TileModel, UnitRange>(mapSearchSpace);
    }
}
