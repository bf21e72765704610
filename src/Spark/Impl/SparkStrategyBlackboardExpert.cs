/*
 * Module that produces the turn's strategy data. It first gathers the sensor blackboard, match,
 * asset and controlling player from the main blackboard, then asks the sensor blackboard for the
 * visible enemy units. With both sets in hand it picks a strategy, lets it generate its data, and
 * builds one scored map per generator in the asset. Both retrievers are kept in fields because
 * later steps read from them after their callbacks have fired.
 */
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
    [SparkModule]
    public class SparkStrategyBlackboardExpert : SparkBlackboardExpert<StrategyData> {
        
        private ISparkBlackboardDataCollectionRetriever dataRetriever;
        private ISparkBlackboardDataCollectionRetriever sensorDataRetriever;

        public SparkStrategyBlackboardExpert() { }

        protected override void PerformRequest(SparkBlackboardRequest<StrategyData> request) {
            dataRetriever = blackboard.CreateDataCollectionRetriever();
            dataRetriever.AddKey(SparkBlackboardKeys.SensorBlackboard);
            dataRetriever.AddKey(SparkBlackboardKeys.CurrentMatch);
            dataRetriever.AddKey(SparkBlackboardKeys.SparkAsset);
            dataRetriever.AddKey(SparkBlackboardKeys.ControllingPlayer);

            dataRetriever.BeginRetrieving(OnAllDataRetrieved);
        }

        private void OnAllDataRetrieved(ISparkBlackboardDataCollectionRetriever sparkBlackboardDataCollectionRetriever) {
            var sensorBlackboard = sparkBlackboardDataCollectionRetriever.GetData(SparkBlackboardKeys.SensorBlackboard);
            
            // Enemy units are requested only after the sensor blackboard itself has been
            // retrieved, since they live on it.
            sensorDataRetriever = sensorBlackboard.CreateDataCollectionRetriever();
            sensorDataRetriever.AddKey(SparkSensorDataKeys.EnemyUnits);
            sensorDataRetriever.BeginRetrieving(OnSensorDataRetrieved);
        }

        private void OnSensorDataRetrieved(ISparkBlackboardDataCollectionRetriever sparkBlackboardDataCollectionRetriever) {
            // Strategy data must be generated before the scored maps, because each map is built
            // from strategy.scoredStrategyMap.
            SparkStrategy strategy = GetSparkStrategy(dataRetriever, sensorDataRetriever);

            ScoredMapData scoredMapData = CreateScoredMapData(strategy);

            StrategyData strategyData = new StrategyData(strategy, scoredMapData);
            Complete(strategyData);
        }

        private ScoredMapData CreateScoredMapData(SparkStrategy strategy) {
            var asset = dataRetriever.GetData(SparkBlackboardKeys.SparkAsset);
            var currentMatch = dataRetriever.GetData(SparkBlackboardKeys.CurrentMatch);
            var controllingPlayer = dataRetriever.GetData(SparkBlackboardKeys.ControllingPlayer);
            var opponentPlayer = currentMatch.state.playerStates.GetOpponent(controllingPlayer);

            var scoredMapData = new ScoredMapData();
            
            // An asset without scored map generators yields an empty ScoredMapData rather than
            // failing.
            if (asset.scoredMaps == null) {
                return scoredMapData;
            }

            foreach (var scoreMapGenerator in asset.scoredMaps) {
                var scoredMap = scoreMapGenerator.GenerateScoredMap(
                    currentMatch.map, controllingPlayer, opponentPlayer, strategy.scoredStrategyMap);
                // Maps are keyed by generator name. Two generators with the same name leave only
                // the later map.
                scoredMapData.AddScoredMap(scoreMapGenerator.name, scoredMap);
            }

            return scoredMapData;
        }

        private SparkStrategy GetSparkStrategy(ISparkBlackboardDataCollectionRetriever expertBB, ISparkBlackboardDataCollectionRetriever sensorBB) {
            var strategy = PickStrategy(dataRetriever.GetData(SparkBlackboardKeys.SparkAsset));
            
            // Asset, player and match come from the main blackboard retriever. The enemy units
            // come from the sensor retriever.
            SparkStrategyParams strategyParams = new SparkStrategyParams {
                sparkAsset = expertBB.GetData(SparkBlackboardKeys.SparkAsset), 
                controllingPlayer = expertBB.GetData(SparkBlackboardKeys.ControllingPlayer), 
                currentMatch = expertBB.GetData(SparkBlackboardKeys.CurrentMatch),
                enemyUnits = sensorBB.GetData(SparkSensorDataKeys.EnemyUnits)
            };
            
            strategy.GenerateStrategyData(strategyParams);

            return strategy;
        }

        private SparkStrategy PickStrategy(SparkAsset asset) {
            // Always takes the first strategy in the asset. The list needs at least one entry, or
            // the index throws.
            return asset.strategies[0];
        }
    }
}
