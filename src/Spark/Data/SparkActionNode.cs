/*
 * Base for an AI action. A subclass lists candidate parameter sets and turns a chosen set into
 * player commands. This class wraps each set in a pooled weighted action and scores it by
 * evaluating a node graph. Scoring pushes the set into the output slots as overrides and asks the
 * root for a float, so slot names must match the keys the subclass adds. Init must run before the
 * slot lists are used. SetSensorData and AddSensorRequests walk the graph from rootNode through
 * input-slot connections.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.pool.api;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{

	public abstract class SparkActionNode : ScriptableObject
	{

		public SparkNode rootNode;
		public List<SparkNode> unlinkedNodes;
		public List<BaseSparkNodeOutputSlot> outputSlots;

		protected ISparkBlackboard sensorData;

		private Dictionary<string, BaseSparkNodeOutputSlot> slotMap;

		/// <summary>
		/// Reused across GenerateWeightedActions calls and cleared at the start of each one.
		/// </summary>
		private List<SparkActionParams> actionsParamCollection;

		public abstract List<IPlayerCommand> GeneratePlayerCommands(SparkActionParams actionParams);
		protected abstract bool GenerateActionParamsCollection(List<SparkActionParams> actionParamsCollection, ISparkBlackboard sparkBlackboard);
		protected abstract List<ISparkActionNodeOutputSlotSetup> GenerateActionParamSlots();

		protected SparkActionNode()
		{
		}
	
		[Inject(GameSceneInjection.MATCH_INJECTION_BINDER)] public ICrossContextInjectionBinder injectionBinder { get; set; }

		[Inject] public IPool<WeightedActionNode> actionPool { get; set; }
		[Inject] public IPool<SparkActionParams> actionParamPool { get; set; }

		public void Init(string actionName)
		{
			name = actionName;
			hideFlags = HideFlags.HideInHierarchy;
			unlinkedNodes = new List<SparkNode>();
			outputSlots = new List<BaseSparkNodeOutputSlot>();
		}

		public bool GenerateWeightedActions(IWeightedActionCollection weightedActionCollection, ISparkBlackboard sensorBlackboard)
		{
			if (actionsParamCollection == null)
			{
				actionsParamCollection = new List<SparkActionParams>();
			}
			actionsParamCollection.Clear();
			bool successful = GenerateActionParamsCollection(actionsParamCollection, sensorBlackboard);

			for (int i = 0; i < actionsParamCollection.Count; i++)
			{
				SparkActionParams actionParam = actionsParamCollection[i];

				// Each params set gets its own pooled WeightedActionNode, and this happens even
				// when the subclass reported failure.
				WeightedActionNode actionNode = actionPool.GetInstance();
				actionNode.Init(actionParam, this);
				weightedActionCollection.Add(actionNode);
			}
			return successful;
		}

		protected T CreateCommand<T>() where T : IPlayerCommand, new()
		{
			// The new command passes through the match injector, so its injected members are
			// filled before the caller runs Init.
			return (T) injectionBinder.injector.Inject(new T());
		}

		protected SparkActionParams CreateActionParam()
		{
			return actionParamPool.GetInstance();
		}

		/// <summary>
		/// Every output slot takes this params set as an override before evaluation, so the graph
		/// reads these parameters instead of computing them. rootNode must be a
		/// SparkNode&lt;float&gt; or the cast throws.
		/// </summary>
		public float CalculateWeight(SparkActionParams actionParams)
		{
			for (int i = 0; i < outputSlots.Count; i++)
			{
				BaseSparkNodeOutputSlot slot = outputSlots[i];
				slot.SetOverrideValue(actionParams);
			}
			
			return ((SparkNode<float>) rootNode).GetValue();
		}

		public List<SparkNodeOutputSlotSetup> GenerateOutputSlots()
		{
			List<ISparkActionNodeOutputSlotSetup> actionParamSlots = GenerateActionParamSlots();
			List<SparkNodeOutputSlotSetup> outputSlots = new List<SparkNodeOutputSlotSetup>();
			for (int i = 0; i < actionParamSlots.Count; i++)
			{
				ISparkActionNodeOutputSlotSetup actionParamSlot = actionParamSlots[i];
				outputSlots.Add(actionParamSlot.GetOutputSlot());
			}
			return outputSlots;
		}

		public BaseSparkNodeOutputSlot GetOutputSlot(string outputName)
		{
			// The lookup is built once, on first use; slots added to outputSlots later are not
			// found.
			if (slotMap == null)
			{
				slotMap = GenerateSlotMap();
			}

			if (slotMap.ContainsKey(outputName))
			{
				return slotMap[outputName];
			}

			return null;
		}

		private Dictionary<string, BaseSparkNodeOutputSlot> GenerateSlotMap()
		{
			Dictionary<string, BaseSparkNodeOutputSlot> slotDictionary = new Dictionary<string, BaseSparkNodeOutputSlot>();
			for (int i = 0; i < outputSlots.Count; i++)
			{
				BaseSparkNodeOutputSlot slot = outputSlots[i];
				// If two slots share a name, the later one replaces the earlier.
				slotDictionary[slot.name] = slot;
			}
			return slotDictionary;
		}

		public SparkNodeOutputSlotSetup GetOutputSlotSetup(string outputName)
		{
			// Setups are regenerated from the subclass on every call and searched in order.
			List<SparkNodeOutputSlotSetup> outputSlots = GenerateOutputSlots();
			for (int i = 0; i < outputSlots.Count; i++)
			{
				SparkNodeOutputSlotSetup outputSlotSetup = outputSlots[i];

				if (outputSlotSetup.name.Equals(outputName))
				{
					return outputSlotSetup;
				}
			}
			return null;
		}

		public void SetSensorData(ISparkBlackboard sensorData)
		{
			this.sensorData = sensorData;
			SetSensorData(rootNode, sensorData);
		}

		/// <summary>
		/// Recurses from a node into the parent of each output slot connected to its inputs. A node
		/// reachable by several paths is visited once per path, and the walk assumes the graph has
		/// no cycles. Nodes held only in unlinkedNodes are not reached.
		/// </summary>
		private void SetSensorData(SparkNode node, ISparkBlackboard sensorData)
		{
			if (node != null)
			{
				node.sensorData = sensorData;
				for (int i = 0; i < node.inputSlots.Count; i++)
				{
					BaseSparkNodeInputSlot inputslot = node.inputSlots[i];
					for (int k = 0; k < inputslot.outputSlotConnections.Count; k++)
					{
						BaseSparkNodeOutputSlot connectedOutputSlot = inputslot.outputSlotConnections[k];
						SetSensorData(connectedOutputSlot.parent, sensorData);
					}
				}
			}
		}

		public virtual void AddSensorRequests(ISparkBlackboardDataCollectionRetriever sensorDataCollector)
		{
			AddSensorRequests(rootNode, sensorDataCollector);
		}

		private void AddSensorRequests(SparkNode node, ISparkBlackboardDataCollectionRetriever sensorDataCollector)
		{
			if (node != null)
			{
				node.AddSensorRequests(sensorDataCollector);
				for (int i = 0; i < node.inputSlots.Count; i++)
				{
					BaseSparkNodeInputSlot inputslot = node.inputSlots[i];
					for (int k = 0; k < inputslot.outputSlotConnections.Count; k++)
					{
						BaseSparkNodeOutputSlot connectedOutputSlot = inputslot.outputSlotConnections[k];
						AddSensorRequests(connectedOutputSlot.parent, sensorDataCollector);
					}
				}
			}
		}

		public override string ToString()
		{
			return name;
		}

		public virtual string ToString(SparkActionParams associatedActionParams)
		{
			return name;
		}
	}
}
