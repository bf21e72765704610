using UnityEngine;

namespace RalveZa
{
    /// <summary>
    /// Generates information for a unit's range of movement given that unit and the path they can take in a give matchroom-map-verse.
    /// This unit range contains basic paths as raw tiles, move points, and the additional union of these two things namely OnValidPath.
    /// For instance, since our whole domain is made up of complex paths and connections between raw tiles for A=>B and B=>C, (known as raw path)
    /// we need a means of mapping this information to vectors that can be used for animations or what not. Thus, rawPaths are created for a range of movement.
    /// Then, since we care about movement points in our domain as well, the raw paths are converted to valid paths.
    ///
    /// Valid paths contain these raw paths that are truncated when the move point cost for a given unit in its terrain is exceeded. For instance:
    ///
    /// A,B,C    ,D,E
    ///
    /// Thus valid paths trims the final path to valid raw paths based on the move point cost calculation for the given row, and all other valid
    /// paths fro the range of movement.
    /// </summary>
    public interface ISwfUnitRangeGenerator
    {
        /// <summary>
        /// Must be called with the grid before GetRangePaths.
        /// </summary>
        void Init(GridModel grid);

        /// <summary>
        /// movementPointPenalty reduces the unit's movement points, making the range smaller; 0
        /// means no penalty.
        /// </summary>
        UnitRange GetRangePaths(UnitModel unit, TileModel startingTile, int movementPointPenalty = 0);
    }
}
