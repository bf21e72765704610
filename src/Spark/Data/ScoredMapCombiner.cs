/*
 * Merges scored maps over every tile of the held map's grid and returns the result normalized into
 * 0..1. It does this either by running an algorithm on a player and an opponent map, or by a
 * weighted sum of many maps.
 */
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
    public class ScoredMapCombiner
    {
        private MapModel map;
        public ScoredMapCombiner(MapModel map)
        {
            this.map = map;
        }

        public ScoredMap CreateCombinedMap(ScoredMap player, ScoredMap opponent, ScoredMapAlgorithm algorithm)
        {
            ScoredMap combinedMap = new ScoredMap();
            for (int x = 0; x < map.width; x++)
            {
                for (int y = 0; y < map.height; y++)
                {
                    TileModel tile = map.grid.GetTileAt(x, y);
                    // Reading player[tile] or opponent[tile] stores 0 in that input map for any
                    // tile it lacks.
                    combinedMap[tile] = algorithm.GetScore(player[tile], opponent[tile]);
                }
            }
            return combinedMap.Normalize();
        }

		public ScoredMap CreateCombinedMap(List<ScoredMap> scoredMaps, List<float> weights)
		{
			ScoredMap combinedMap = new ScoredMap();
			for (int i = 0; i < scoredMaps.Count; i++)
			{
				ScoredMap scoredMap = scoredMaps[i];
				// weights needs at least as many entries as scoredMaps; any extra weights are not
				// read.
				float weight = weights[i];

				for (int x = 0; x < map.width; x++)
				{
					for (int y = 0; y < map.height; y++)
					{
						TileModel tile = map.grid.GetTileAt(x, y);
						// The first read of each tile starts at 0. Scores 2 and 4 with weights 0.5
						// and 1 add up to 5 before normalizing.
						combinedMap[tile] += scoredMap[tile] * weight;
					}
				}
			}
			return combinedMap.Normalize();
		}
	}
}
