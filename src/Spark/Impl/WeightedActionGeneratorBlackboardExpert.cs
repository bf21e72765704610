/*
 * Module that turns applicable actions into weighted actions over several frames. A request first
 * recomputes range paths for living units on a tile, then retrieves the strategy and sensor
 * blackboard. It writes the chosen strategy and scored maps onto the sensor blackboard and asks
 * for the applicable actions. Each action node then adds its weighted actions to one reused
 * collection, every entry's weight is calculated, and the collection is completed. Clear hands the
 * entries and their params back to the injected pools.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.pool.api;
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
    
    [SparkModule]
    public class WeightedActionGeneratorBlackboardExpert : SparkBlackboardExpert<IWeightedActionCollection> {
        
        [Inject]
        public IPool<WeightedActionNode> actionPool { get; set; }
        
        [Inject]
        public IPool<SparkActionParams> actionParamPool { get; set; }
        
        [Inject]
        public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }
        
        private IWeightedActionCollection weightedActionCollection;
        
        public WeightedActionGeneratorBlackboardExpert() { }

        public override void InitSparkBlackboardExpert(ISparkBlackboard bboard) {
            base.InitSparkBlackboardExpert(bboard);

            weightedActionCollection = new WeightedActionCollection();
        }
        
        protected override void PerformRequest(SparkBlackboardRequest<IWeightedActionCollection> request) {
            // Work runs as a Unity coroutine so it can be spread across frames.
            StartCoroutine(UpdateUnitRanges());
        }

        private IEnumerator UpdateUnitRanges() {
            var match = blackboard.GetData(SparkBlackboardKeys.CurrentMatch);

            int counter = 0;
            
            foreach (var player in match.state.playerStates) {
                foreach (var unit in player.units) {
                    if (unit.IsAlive() && unit.currentTile != null) {
                        unit.activeRange = unitRangeGenerator.GetRangePaths(unit, unit.currentTile);
                        // counter++ tests the old value, so a frame is yielded after the 1st, 6th
                        // and 11th unit whose range is computed. Twelve such units give three
                        // yields.
                        if (counter++ % 5 == 0) {
                            yield return null;
                        }
                    }
                }
            }
            CollectData();
        }

        private void CollectData() {
            ISparkBlackboardDataCollectionRetriever dataCollector = blackboard.CreateDataCollectionRetriever();
            dataCollector.AddKey(SparkBlackboardKeys.Strategy);
            dataCollector.AddKey(SparkBlackboardKeys.SensorBlackboard);
            dataCollector.BeginRetrieving(OnApplicableActionsRetrieved);
        }

        private void OnApplicableActionsRetrieved(ISparkBlackboardDataCollectionRetriever dataCollector) {
            var strategyData = dataCollector.GetData(SparkBlackboardKeys.Strategy);
            var sensorBlackboard = dataCollector.GetData(SparkBlackboardKeys.SensorBlackboard);
            
            // Setting the sensor data on the sensor blackboard
            sensorBlackboard.StoreData(SparkSensorDataKeys.SelectedStrategy, strategyData.strategy, SparkBlackboardStorageScope.Action);
            // Both values are written before ApplicableActions is requested, so anything reading
            // the sensor blackboard during that request finds them.
            sensorBlackboard.StoreData(SparkSensorDataKeys.InfluenceMap, strategyData.scoredMap, SparkBlackboardStorageScope.Action);
            
            blackboard.RetrieveData(SparkBlackboardKeys.ApplicableActions, OnActionsRetrieved);
        }

        private void OnActionsRetrieved(ISparkActionCollection sparkActionCollection) {
            StartCoroutine(CalculateWeightsCoroutine(sparkActionCollection));
        }

        private IEnumerator CalculateWeightsCoroutine(ISparkActionCollection sparkActionCollection) {
            // The one collection is reused on every pass and emptied only here. Clear returns its
            // entries to the pools but leaves them in it.
            weightedActionCollection.Clear();

            // Find the effectiveness of the strategy on the action
            foreach (SparkActionNode actionNode in sparkActionCollection) {
                // A node returns false while it still needs time. The loop waits a frame and asks
                // again, and one more frame passes after each node.
                while (!actionNode.GenerateWeightedActions(weightedActionCollection, blackboard)) {
                    yield return null;
                }
                
                yield return null;
            }

            // Weights are calculated only after every node has added its actions.
            foreach (IWeightedAction action in weightedActionCollection) {
                action.CalculateWeight();
            }
            
            Complete(weightedActionCollection);
        }

        public override void Clear(SparkBlackboardStorageScope scope) {
            base.Clear(scope);

            foreach (var action in weightedActionCollection) {
                actionParamPool.ReturnInstance(action.associatedActionParams);
                // Each entry must be a WeightedActionNode for the pool return. Its params go back
                // to their own pool first.
                actionPool.ReturnInstance((WeightedActionNode) action);
            }
        }
    }
}
