/*
 * Answers blackboard requests for the action collection. It first fetches the spark asset and the
 * sensor data collector, then has each action node add its sensor requests to the collector. Next
 * it asks the blackboard for the sensor blackboard, passing the collector as the request
 * parameters. When that arrives, each node gets the sensor data and the request completes under
 * Action scope. The sparkAsset field carries the asset from the first callback to the second.
 */
using strange.extensions.command.api;
using strange.extensions.injector.api;
using UnityEngine;

using System;
using System.Runtime.CompilerServices;

using RalveZa.Spark.Data;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Impl {
	[SparkModule]
	public class SparkActionBlackboardExpert : SparkBlackboardExpert<ISparkActionCollection> {

		[Inject]
		public IComponentedUnitFactory componentedUnitFactory { get; set; }

		[Inject]
		public ICombatTableDataProvider combatCalculations { get; set; }

		[Inject]
		public IUnitDataProvider componentedData { get; set; }

		SparkAsset sparkAsset;

		/// <summary>
		/// On each init the injected services are copied into static SparkHacks fields, so the last
		/// expert initialised supplies the values held there.
		/// </summary>
		public override void InitSparkBlackboardExpert(ISparkBlackboard bboard) {
			base.InitSparkBlackboardExpert(bboard);
			SparkHacks.combatCalculations = combatCalculations;
			SparkHacks.componentedData = componentedData;
			SparkHacks.componentedUnitFactory = componentedUnitFactory;
		}

		protected override void PerformRequest(SparkBlackboardRequest<ISparkActionCollection> req) {
			ISparkBlackboardDataCollectionRetriever retriever = blackboard.CreateDataCollectionRetriever();
			retriever.AddKey(SparkBlackboardKeys.SparkAsset);
			retriever.AddKey(SparkBlackboardKeys.SensorDataCollector);

			retriever.BeginRetrieving(OnBlackboardDataRetrieved);
		}
		
		void OnBlackboardDataRetrieved(ISparkBlackboardDataCollectionRetriever blackboardData) {
			sparkAsset = blackboardData.GetData(SparkBlackboardKeys.SparkAsset);
			var sensorDataRetriever = blackboardData.GetData(SparkBlackboardKeys.SensorDataCollector);

			// Reset empties the collector's keys, results and callback, so sensor requests from an
			// earlier pass do not carry over.
			sensorDataRetriever.Reset();

			var sparkActions = new SparkActionCollection(sparkAsset.actionNodes);
			foreach(var node in sparkActions) {
				node.AddSensorRequests(sensorDataRetriever);
			}

			// The collector goes in as the request parameters, so only a pending request with
			// equal parameters is shared.
			blackboard.RetrieveData(SparkBlackboardKeys.SensorBlackboard, OnSensorBlackboardRetrieved, sensorDataRetriever);
		}

		void OnSensorBlackboardRetrieved(ISparkBlackboard sparkSensorBlackboard) {
			// A fresh collection wraps the same node list that received the sensor requests in the
			// first callback.
			var sparkActions = new SparkActionCollection(sparkAsset.actionNodes);

			foreach (var node in sparkActions) {
				node.SetSensorData(sparkSensorBlackboard);
			}

			Complete(sparkActions, SparkBlackboardStorageScope.Action);
		}
	}
}
