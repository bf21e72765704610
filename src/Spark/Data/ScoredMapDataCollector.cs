/*
 * Base for ScriptableObject collectors that score each tile of a map for one player and then
 * spread those scores across neighbouring tiles. ScoreMap creates an empty ScoredMap, lets the
 * subclass fill it through ScoreMapInternal, then runs PropagateScore for the set number of
 * iterations. Each pass writes into a buffer and copies it back only at the end, so every tile
 * reads its neighbours' values from the previous pass and not from the current one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace RalveZa.Spark.Data
{
    public abstract class ScoredMapDataCollector : ScriptableObject
    {
        //propagation iterations
        public int iterations;
        public float weight;
        protected abstract void ScoreMapInternal(ScoredMap scoredMap, MapModel map, PlayerStateModel player);


        public void Init(string collectorName)
        {
            name = collectorName;
            hideFlags = HideFlags.HideInHierarchy;
        }

        public ScoredMap ScoreMap(MapModel map, PlayerStateModel player)
        {
            ScoredMap scoredMap = new ScoredMap();
            ScoreMapInternal(scoredMap, map, player);
            PropagateScore(scoredMap, map);
            return scoredMap;
        }

        

        #region PROPAGATION
        protected void PropagateScore(ScoredMap scoredMap, MapModel map)
        {
            ScoredMap buffer = new ScoredMap();

            // With iterations at 0 or below, the map is returned just as the subclass scored it.
            for (int iteration = 0; iteration < iterations; iteration++)
            {
                // Seeding the buffer from the current map keeps any scored keys that the grid loop
                // does not overwrite.
                buffer.CopyFrom(scoredMap);
                for (int x = 0; x < map.width; x++)
                {
                    for (int y = 0; y < map.height; y++)
                    {
                        TileModel tile = map.grid.GetTileAt(x, y);
                        TileNeighbor[] neighbors = GetNeighbors(map.grid, x, y);
                        float sum = 0f;
                        foreach (TileNeighbor neighbor in neighbors)
                        {
                            sum += scoredMap[neighbor.tile] * neighbor.distance;
                        }
                        // A tile becomes the weighted sum of its neighbours divided by how many
                        // there are, leaving out its own score. For a corner tile whose three
                        // neighbours all hold 1, that is (1 + 1 + 1.4142) / 3 ≈ 1.14.
                        buffer[tile] = sum / neighbors.Count();
                    }
                }
                scoredMap.CopyFrom(buffer);
            }
        }

        /// <summary>
        /// Gathers up to eight neighbours inside the grid: orthogonal ones with factor 1 and
        /// diagonal ones with 1.4142. An edge tile gets five and a corner tile three.
        /// </summary>
        private TileNeighbor[] GetNeighbors(GridModel grid, int x, int y)
        {
            List<TileNeighbor> neighbors = new List<TileNeighbor>();
            if ( x > 0)
            {
                neighbors.Add(new TileNeighbor( grid.GetTileAt(x - 1, y), 1f ));
            }

            if (x < grid.gridWidth - 1)
            {
                neighbors.Add(new TileNeighbor(grid.GetTileAt(x + 1, y), 1f));
            }

            if (y > 0)
            {
                neighbors.Add(new TileNeighbor(grid.GetTileAt(x, y - 1), 1f));
            }

            if (y < grid.gridHeight - 1)
            {
                neighbors.Add(new TileNeighbor(grid.GetTileAt(x, y + 1), 1f));
            }

            if (x > 0 && y > 0)
            {
                neighbors.Add(new TileNeighbor(grid.GetTileAt(x - 1, y - 1), 1.4142f));
            }

            if (x < grid.gridWidth - 1 && y < grid.gridHeight - 1)
            {
                neighbors.Add(new TileNeighbor(grid.GetTileAt(x + 1, y + 1), 1.4142f));
            }

            if (x > 0 && y < grid.gridHeight - 1)
            {
                neighbors.Add(new TileNeighbor(grid.GetTileAt(x - 1, y + 1), 1.4142f));
            }

            if (x < grid.gridWidth - 1 && y > 0)
            {
                neighbors.Add(new TileNeighbor(grid.GetTileAt(x + 1, y - 1), 1.4142f));
            }
            return neighbors.ToArray();
        }
        #endregion PROPAGATION
    }

    /// <summary>
    /// Pairs a neighbouring tile with the factor its score is multiplied by during propagation.
    /// </summary>
    internal class TileNeighbor
    {
        public TileNeighbor(TileModel tile, float dist)
        {
            this.tile = tile;
            this.distance = dist;
        }

        public TileModel tile { get; private set; }
        public float distance { get; private set; }
    }
}
