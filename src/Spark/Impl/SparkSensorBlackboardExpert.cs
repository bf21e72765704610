/*
 * Module that owns a second blackboard for sensors. At init it creates that blackboard, attaches
 * every sensor type to the agent container, binds each sensor to it, and publishes a retriever
 * over it on the main blackboard. When asked for its result it copies the match and controlling
 * player into the sensor blackboard, optionally waits for extra sensor data, then returns the
 * sensor blackboard itself. Clears and updates are passed on to the sensor blackboard.
 */
using UnityEngine;

namespace RalveZa.Spark.Impl {

    [SparkModule]
    public class SparkSensorBlackboardExpert : SparkBlackboardExpert<ISparkBlackboard> {

        private ISparkBlackboard sensorBlackboard;
        
        public SparkSensorBlackboardExpert() { }

        public override void InitSparkBlackboardExpert(ISparkBlackboard bboard) {
            base.InitSparkBlackboardExpert(bboard);

            sensorBlackboard = new SparkBlackboard();
            
            // Retrieve the game object that will store our sensors
            GameObject agentContainer = bboard.GetData(SparkBlackboardKeys.AgentContainer);
            
            var sensors = AttributeUtil.GetTypesByAttribute<SparkSensorAttribute>();
            foreach (var sensor in sensors) {
                // Sensors are bound to the sensor blackboard, not the main one, so they see only
                // what this expert copies in.
                var sparkSensor = (ISparkBlackboardExpert)agentContainer.AddComponent(sensor);
                sparkSensor.InitSparkBlackboardExpert(sensorBlackboard);
            }
            
            // Add our sensor data collector to the main blackboard for other experts to retrieve later
            ISparkBlackboardDataCollectionRetriever sensorRetriever = sensorBlackboard.CreateDataCollectionRetriever();
            blackboard.StoreData(SparkBlackboardKeys.SensorDataCollector, sensorRetriever);
        }

        public override void Clear(SparkBlackboardStorageScope scope) {
            base.Clear(scope);
            // Forwarding the scope clears the sensor blackboard's data at the same points as the
            // main one.
            sensorBlackboard.Clear(scope);
        }

        protected override void PerformRequest(SparkBlackboardRequest<ISparkBlackboard> request) {
            req = request;
            
            // Need to retrieve the match data so sensors have data to use to bind sensor data with
            ISparkBlackboardDataCollectionRetriever retriever = blackboard.CreateDataCollectionRetriever();
            retriever.AddKey(SparkBlackboardKeys.CurrentMatch);
            retriever.AddKey(SparkBlackboardKeys.ControllingPlayer);
            retriever.BeginRetrieving(OnAllDataRetrieved);
        }

        private void OnAllDataRetrieved(ISparkBlackboardDataCollectionRetriever blackboardData) {
            // Add the sensor data to the sensor blackboard
            sensorBlackboard.StoreData(SparkSensorDataKeys.CurrentMatch, blackboardData.GetData(SparkBlackboardKeys.CurrentMatch));
            sensorBlackboard.StoreData(SparkSensorDataKeys.ControllingPlayer, blackboardData.GetData(SparkBlackboardKeys.ControllingPlayer));

            // We need all sensor data before continuing
            if (req.parameters != null) {
                // Non-null request parameters are treated as a retriever whose keys must all
                // arrive before completion. With no parameters the sensor blackboard is returned
                // straight away.
                ISparkBlackboardDataCollectionRetriever retriever = (ISparkBlackboardDataCollectionRetriever) req.parameters;
                retriever.BeginRetrieving(OnAllSensorDataRetrieved);
            } else {
                CompleteRequest();
            }
        }

        public override void Update() {
            base.Update();
            // sensorBlackboard is only assigned in InitSparkBlackboardExpert, so updates before
            // that are skipped.
            if (sensorBlackboard != null) {
                sensorBlackboard.Update();
            }
        }

        #region Completing Request
        private void OnAllSensorDataRetrieved(ISparkBlackboardDataCollectionRetriever blackboardData) {
            CompleteRequest();
        }

        /// <summary>
        /// Passes scope None, unlike the enemy units sensor, which completes with Action scope.
        /// </summary>
        private void CompleteRequest() {
            // All done
            Complete(sensorBlackboard, SparkBlackboardStorageScope.None);
        }
        #endregion
    }
}
