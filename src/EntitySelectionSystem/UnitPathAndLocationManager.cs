namespace RalveZa.EntitySelectionSystem
{
    /// <summary>
    /// Where the current unit would stand: its tile when the actions were set up, and the end of
    /// the path planned since. The unit model itself only moves when a command runs.
    /// </summary>
    public class UnitPathAndLocationManager : MoveOrActionManager
    {
        /// <summary>
        /// The end of the planned path, or the original tile when nothing is planned.
        /// </summary>
        public TileModel currentLocation { get; set; }

        public TileModel originalUnitLocationTile { get; private set; }

        /// <summary>
        /// Takes the current unit's tile as both the original and the current location.
        /// </summary>
        public void StoreUnitLocation()
        {
            UnitModel unit = blackboard.unitManager.currentUnit;
            originalUnitLocationTile = unit != null ? unit.currentTile : null;
            currentLocation = originalUnitLocationTile;
        }

        public void RevertUnitLocation()
        {
            currentLocation = originalUnitLocationTile;
        }

        public bool HasUnitMoved()
        {
            return currentLocation != originalUnitLocationTile;
        }

        public override void CleanUp()
        {
            base.CleanUp();
            currentLocation = null;
            originalUnitLocationTile = null;
        }
    }
}
