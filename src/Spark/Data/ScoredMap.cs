/*
 * Holds a float score per tile and tracks the smallest and largest values written through the
 * indexer, so Normalize can rescale all scores into 0..1. The bounds start at 0 and only widen, so
 * the range always includes 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
    public class ScoredMap
    {
        public float smallestValue { get; private set; }
        public float largestValue { get; private set; }

        private Dictionary<TileModel, float> data;

        public ScoredMap()
        {
            data = new Dictionary<TileModel, float>();
        }

        public ScoredMap(ScoredMap src)
        {
            // Copies only the scores; the bounds of the new map start at 0.
            data = new Dictionary<TileModel, float>(src.data);
        }

        public float this[TileModel tile] 
        {
            get { 
                // Reading a tile with no entry stores 0 for it, so a read also adds keys.
                if (!data.ContainsKey(tile))
                {
                    data[tile] = 0f;
                }
                return data[tile];
            }
            set
            {
                data[tile] = value;
                // Writes of 2 and then 5 give bounds 0..5; a later write of 3 leaves them as they
                // are.
                if (value > largestValue)
                {
                    largestValue = value;
                }

                if (value < smallestValue)
                {
                    smallestValue = value;
                }
            }
        }

        public void CopyFrom(ScoredMap buffer)
        {
            // Replaces the scores only; this map's own bounds stay as they were.
            this.data = new Dictionary<TileModel, float>(buffer.data);
        }

        public ScoredMap Normalize()
        {
            ScoredMap normalized = new ScoredMap();
            foreach (TileModel tile in data.Keys)
            {
                // InverseLerp sends the lowest bound to 0 and the highest to 1: with bounds 0..5,
                // a score of 2 becomes 0.4. If both bounds are equal, every tile gets 0.
                normalized[tile] = Mathf.InverseLerp(smallestValue, largestValue, data[tile]);
            }
            return normalized;
        }
    }
}
