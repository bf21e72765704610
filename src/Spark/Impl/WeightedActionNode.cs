using System.Collections.Generic;
using strange.extensions.pool.api;
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
	/// <summary>
	/// One candidate action: an action node with one set of parameters, and the score the node's
	/// graph gives it. Pooled, so Init overwrites everything an earlier use left.
	/// </summary>
	public class WeightedActionNode : IWeightedAction, IPoolable {
		public float weight { get; private set; }
		public SparkActionNode associatedActionNode { get; private set; }
		public SparkActionParams associatedActionParams { get; private set; }
		public bool retain { get; private set; }

		public void Init(SparkActionParams actionParams, SparkActionNode actionNode) {
			associatedActionParams = actionParams;
			associatedActionNode = actionNode;
			weight = 0f;
		}

		/// <summary>
		/// Scores the parameters through the node's graph; read afterwards through weight.
		/// </summary>
		public void CalculateWeight() {
			weight = associatedActionNode.CalculateWeight(associatedActionParams);
		}

		/// <summary>
		/// Builds the commands anew on each call, so each call gives fresh command objects.
		/// </summary>
		public List<IPlayerCommand> GetAssociatedPlayerCommand() {
			return associatedActionNode.GeneratePlayerCommands(associatedActionParams);
		}

		public void Restore() {
			weight = 0f;
			associatedActionNode = null;
			associatedActionParams = null;
		}

		public void Retain() {
			retain = true;
		}

		public void Release() {
			retain = false;
		}

		public override string ToString() {
			return associatedActionNode == null ? "(empty)" : associatedActionNode.ToString(associatedActionParams) + " = " + weight;
		}
	}
}
