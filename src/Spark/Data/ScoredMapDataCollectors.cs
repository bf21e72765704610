/*
 * Adds per-tile scores for one player into a shared ScoredMap, with each collector tagged by a
 * string id through its attribute. The attack collector sums unit damage over the tiles each unit
 * can attack. The building collector scores every tile by who owns the building on it. The choke
 * point collector marks tiles beside narrow passages for infantry movement. Every collector adds
 * to the map with += rather than assigning, so its values stack on whatever the map already holds
 * for a tile.
 */
using UnityEngine;
using System;

namespace RalveZa.Spark.Data
{
    /// <summary>
    /// Tags a collector class with a string id; the id is set only by the constructor, since its
    /// setter is private.
    /// </summary>
    public class ScoredMapDataCollectorAttribute : Attribute, INamedAttribute
    {
        public ScoredMapDataCollectorAttribute(string id)
        {
            this.id = id;
        }
        public string id { get; private set; }
    }

    [ScoredMapDataCollectorAttribute("Attack")]
    public class AttackDataCollector : ScoredMapDataCollector
    {
        protected override void ScoreMapInternal(ScoredMap scoredMap, MapModel map, PlayerStateModel player)
        {
            foreach (UnitModel unit in player.units)
            {
                foreach (TileModel tile in unit.activeRange.attackableTiles)
                {
                    foreach (AttackComponentModel attack in unit.GetAttackComponents())
                    {
                        // Contributions stack across units and attack components: two units, each
                        // with one 10-damage attack that reaches the same tile, add 20 to it, and
                        // one unit with attacks of 10 and 5 adds 15.
                        scoredMap[tile] += attack.damage;
                    }
                }
            }
        }
    }

    [ScoredMapDataCollectorAttribute("Building")]
    public class BuildingDataCollector : ScoredMapDataCollector
    {
        const int PLAYER_BUILDING_SCORE = 25;
        const int NEUTRAL_BUILDING_SCORE = 30;
        const int ENEMY_BUILDING_SCORE = 80;

        protected override void ScoreMapInternal(ScoredMap scoredMap, MapModel map, PlayerStateModel player)
        {
            // Visits every cell from (0,0) to (width-1, height-1), so every tile gets at least a 0
            // contribution.
            for (int x = 0; x < map.width; x++)
            {
                for (int y = 0; y < map.height; y++)
                {
                    TileModel tile = map.grid.GetTileAt(x, y);
                    scoredMap[tile] += GetTileInterestScore(tile, player);
                }
            }
        }

        /// <summary>
        /// Enemy buildings score highest, then neutral, then the player's own. Tiles without a
        /// building score 0.
        /// </summary>
        private float GetTileInterestScore(TileModel tile, PlayerStateModel player)
        {
            float score = 0;
            BuildingModel buildingModel = tile.terrain as BuildingModel;
            if (buildingModel != null)
            {
                // Ownership is compared by reference against the scoring player, and a null owner
                // marks the building as neutral.
                if (buildingModel.owner == player)
                {
                    score += PLAYER_BUILDING_SCORE;
                }
                else if (buildingModel.owner == null)
                {
                    score += NEUTRAL_BUILDING_SCORE;
                }
                else if (buildingModel.owner != player)
                {
                    score += ENEMY_BUILDING_SCORE;
                }
            }
            return score;
        }
    }

    [ScoredMapDataCollectorAttribute("Choke Points (Infantry)")]
    public class ChokePointDataCollector : ScoredMapDataCollector
    {
        /// <summary>
        /// Must be set before scoring, because CanMoveToTile dereferences it for every non-null
        /// neighbour it checks.
        /// </summary>
        [Inject]
        public IMovementCostDataProvider movementCostRelationships { get; set; }

        protected override void ScoreMapInternal(ScoredMap scoredMap, MapModel map, PlayerStateModel player)
        {
            for (int x = 0; x < map.width; x++)
            {
                for (int y = 0; y < map.height; y++)
                {
                    TileModel tile = map.grid.GetTileAt(x, y);
                    // Each choke tile adds exactly 1, so scale comes from propagation and the
                    // collector weight.
                    scoredMap[tile] += IsChokePoint(tile, map.grid) ? 1f : 0f;
                }
            }
        }

        /// <summary>
        /// The tile's own shape is not tested, only its neighbours', so the tiles around a narrow
        /// gap score as well as the gap itself.
        /// </summary>
        private bool IsChokePoint(TileModel tile, GridModel grid)
        {
            foreach (TileModel adjacentTile in grid.GetAdjacentTiles(tile.position))
            {
                if (IsNarrow(adjacentTile, grid))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsNarrow(TileModel tile, GridModel grid)
        {
            TileModel left = grid.GetTileAt(tile.position + Point2.west);
            TileModel right = grid.GetTileAt(tile.position + Point2.east);
            TileModel top = grid.GetTileAt(tile.position + Point2.north);
            TileModel bottom = grid.GetTileAt(tile.position + Point2.south);

            // The movement type is fixed to infantry, so other unit types' costs never affect this
            // collector. Example: walls to the west and east with open tiles to the north and
            // south give pathH false and pathV true, so the tile is narrow.
            bool pathH = CanMoveToTile(left, "ground_infantry") && CanMoveToTile(right, "ground_infantry");
            bool pathV = CanMoveToTile(top, "ground_infantry") && CanMoveToTile(bottom, "ground_infantry");

            // A tile is narrow when it can be crossed along exactly one axis, either horizontally
            // or vertically but not both or neither.
            return pathH != pathV;
        }

        private bool CanMoveToTile(TileModel tile, string movementType)
        {
            if (tile == null)
            {
                return false;
            }

            // Reads tile.terrain.id without a null check, so a non-null neighbour must have
            // terrain.
            UnitGroupMovementCostVO cost = movementCostRelationships.GetCost(tile.terrain.id, movementType);
            // Zero cost is treated as impassable for the movement type. Off-grid tiles are handled
            // as null above.
            if (cost.movementCost == 0)
            {
                return false;
            }

            return true;
        }

    }
}
