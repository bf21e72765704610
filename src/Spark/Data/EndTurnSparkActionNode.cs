using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The choice to stop acting this turn. It offers one candidate with no parameters; its graph
	/// scores how good ending now is, and the difficulty expert drops every action scored below it.
	/// </summary>
	[SparkActionNode("EndTurn")]
	public class EndTurnSparkActionNode : SparkActionNode
	{
		public override List<IPlayerCommand> GeneratePlayerCommands(SparkActionParams actionParams)
		{
			return new List<IPlayerCommand> { CreateCommand<EndTurnPlayerCommand>() };
		}

		protected override bool GenerateActionParamsCollection(List<SparkActionParams> actionParamsCollection, ISparkBlackboard sparkBlackboard)
		{
			actionParamsCollection.Add(CreateActionParam());
			return true;
		}

		protected override List<ISparkActionNodeOutputSlotSetup> GenerateActionParamSlots()
		{
			return new List<ISparkActionNodeOutputSlotSetup>();
		}
	}
}
