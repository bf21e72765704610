/*
 * Pairs the chosen strategy with the scored maps built from it, as the strategy expert's result.
 */
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
    public class StrategyData {

        public SparkStrategy strategy { get; private set; }
        public ScoredMapData scoredMap { get; private set; }

        public StrategyData( SparkStrategy strategy, ScoredMapData scoredMap) {
            this.strategy = strategy;
            this.scoredMap = scoredMap;
        }
    }
}
