/*
 * Holds an asset's action nodes, strategies and scored map generators, and runs injection over the
 * actions and the scored maps. PerformInjection stores the injector first because every helper
 * reads it from the field. Strategies are not injected here.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa.Spark.Data
{
	public class SparkAsset : ScriptableObject
	{
		private IInjector injector;

		public List<SparkActionNode> actionNodes = new List<SparkActionNode>();

		public List<SparkStrategy> strategies = new List<SparkStrategy>();

		public List<ScoredMapGenerator> scoredMaps = new List<ScoredMapGenerator>();

		public void PerformInjection(IInjector injector)
		{
			this.injector = injector;
			InjectActions();
			InjectScoredMaps();
		}

		#region Injection

		private void InjectScoredMaps()
		{
			foreach (ScoredMapGenerator scoredMap in scoredMaps)
			{
				InjectScoredMapGenerator(scoredMap);
			}
		}

		/// <summary>
		/// Public, but it needs an injector that PerformInjection has already stored. Collectors
		/// are injected even when the algorithm is missing; that case only logs an error.
		/// </summary>
		public void InjectScoredMapGenerator(ScoredMapGenerator scoredMapGenerator)
		{
			foreach (ScoredMapDataCollector dataCollector in scoredMapGenerator.dataCollectors)
			{
				injector.Inject(dataCollector);
			}
			if (scoredMapGenerator.scoredMapAlgorithm != null)
			{
				injector.Inject(scoredMapGenerator.scoredMapAlgorithm);
			}
			else
			{
				Logger.Error("Scored map '"+scoredMapGenerator.name+"' has no algorithm set!");
			}
		}

		private void InjectActions()
		{
			for (int i = 0; i < actionNodes.Count; i++)
			{
				SparkActionNode actionNode = actionNodes[i];
				injector.Inject(actionNode);

				for (int outputIndex = 0; outputIndex < actionNode.outputSlots.Count; outputIndex++)
				{
					BaseSparkNodeOutputSlot outputSlot = actionNode.outputSlots[outputIndex];
					injector.Inject(outputSlot);
				}

				// The node graph is injected after the action and its output slots, starting from
				// the root.
				InjectNode(actionNode.rootNode);
			}
		}

		/// <summary>
		/// A node shared by several parents is injected once for each path that reaches it.
		/// </summary>
		private void InjectNode(SparkNode node)
		{
			if (node != null)
			{
				injector.Inject(node);
				for (int i = 0; i < node.inputSlots.Count; i++)
				{
					BaseSparkNodeInputSlot inputslot = node.inputSlots[i];
					foreach (BaseSparkNodeOutputSlot connectedOutputSlot in inputslot.outputSlotConnections)
					{
						InjectNode(connectedOutputSlot.parent);
					}
				}
			}
		}

		#endregion
	}
}
