/*
 * Typed keys for the sensor blackboard. The first two are filled from the main blackboard by the
 * sensor expert. The strategy and influence map are stored by the weighted action generator on
 * each pass.
 */
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
    public static class SparkSensorDataKeys {
        public static readonly SparkBlackboardKey<MatchModel> CurrentMatch = new SparkBlackboardKey<MatchModel>("CurrentMatch");
        public static readonly SparkBlackboardKey<PlayerStateModel> ControllingPlayer = new SparkBlackboardKey<PlayerStateModel>("ControllingPlayer");
        public static readonly SparkBlackboardKey<EnemyUnitsSensorData> EnemyUnits = new SparkBlackboardKey<EnemyUnitsSensorData>("EnemyUnits");
        public static readonly SparkBlackboardKey<ScoredMapData> InfluenceMap = new SparkBlackboardKey<ScoredMapData>("InfluenceMap");
        public static readonly SparkBlackboardKey<SparkStrategy> SelectedStrategy = new SparkBlackboardKey<SparkStrategy>("SelectedStrategy");
    }
}
