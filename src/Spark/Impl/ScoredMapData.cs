using System.Collections.Generic;
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {

    /// <summary>
    /// This class stores a data model which holds key value pairs of a scored map and its scored map's name.
    /// It is abstracted so we can easily change its implementation without it effecting the sensors or action node.
    /// </summary>
    public class ScoredMapData {
        
        /// <summary>
        /// Keyed by scored map name; adding a second map under the same name replaces the first.
        /// </summary>
        Dictionary<string, ScoredMap> scoredMaps;

        public ScoredMapData() {
            scoredMaps = new Dictionary<string, ScoredMap>();
        }

        /// <summary>
        /// Adds a new scored map to the datamodel
        /// </summary>
        /// <param name="name">The name of the scored map</param>
        /// <param name="scoredMap">The scored map</param>
        public void AddScoredMap(string name, ScoredMap scoredMap) {
            scoredMaps[name] = scoredMap;
        }

        /// <summary>
        /// Get a scored map from its known name. If the scored map doesnt exist an empty scored map will be returned
        /// and a Warning logged
        /// </summary>
        /// <param name="name">The name of the scored map to retreive</param>
        /// <returns>The scored map</returns>
        public ScoredMap GetScoredMap(string name) {
            // A missing name returns a fresh empty map instead of throwing, so callers must not
            // assume the result came from a generator.
            if (!scoredMaps.ContainsKey(name)) {
                Logger.Warn("Could not find scored map with name '" + name + "'");
                return new ScoredMap();
            }

            return scoredMaps[name];
        }
    }
}
