/*
 * Sensor that reports which opponent units the controlling player can currently see. It pulls the
 * match and player from the sensor blackboard, filters the opponent's units by the player's
 * vision, and completes the request with the filtered list.
 */
using System.Collections.Generic;

namespace RalveZa.Spark.Impl {
    
    [SparkSensor]
    public class EnemyUnitsSparkSensor : SparkBlackboardExpert<EnemyUnitsSensorData> {

        public EnemyUnitsSparkSensor() {
        }

        protected override void PerformRequest(SparkBlackboardRequest<EnemyUnitsSensorData> request) {
            ISparkBlackboardDataCollectionRetriever dataRetriever = blackboard.CreateDataCollectionRetriever();
            dataRetriever.AddKey(SparkSensorDataKeys.CurrentMatch);
            dataRetriever.AddKey(SparkSensorDataKeys.ControllingPlayer);
            dataRetriever.BeginRetrieving(OnDataRetrieved);
        }

        private void OnDataRetrieved(ISparkBlackboardDataCollectionRetriever blackboardData) {
            MatchModel match = blackboardData.GetData(SparkSensorDataKeys.CurrentMatch);
            PlayerStateModel player = blackboardData.GetData(SparkSensorDataKeys.ControllingPlayer);
            // Match and player arrive under the sensor keys, which the sensor blackboard expert
            // copies in from the main blackboard before sensors are asked.
            PlayerStateModel opponent = match.state.playerStates.GetOpponent(player);
            
            List<UnitModel> source = opponent.units;
            var enemyUnits = new List<UnitModel>();
            // For example, four opponent units of which two are visible give a list of two. With
            // no visible units the request still completes, with an empty list.
            foreach (UnitModel enemyUnit in source)
                if (player.vision.IsUnitVisible(enemyUnit))
                {
                    enemyUnits.Add(enemyUnit);
                }
            
            EnemyUnitsSensorData data = new EnemyUnitsSensorData(enemyUnits);
            Complete(data, SparkBlackboardStorageScope.Action);
        }
    }

    public class EnemyUnitsSensorData {
        public List<UnitModel> enemyUnits { get; private set; }

        public EnemyUnitsSensorData(List<UnitModel> enemyUnits) {
            this.enemyUnits = enemyUnits;
        }
    }
}
