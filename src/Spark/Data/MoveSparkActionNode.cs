using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Moves a unit that has not acted to a tile it can reach and ends its move there, the way a
	/// human's move-and-wait does; its own tile is a candidate too (wait in place).
	/// </summary>
	[SparkActionNode("Move")]
	public class MoveSparkActionNode : SparkActionNode
	{
		[Inject] public ISwfPathfinder pathfinder { get; set; }

		public override List<IPlayerCommand> GeneratePlayerCommands(SparkActionParams actionParams)
		{
			UnitModel unit = actionParams.GetParam<UnitModel>(SparkActionParamKeys.Unit);
			TileModel destination = actionParams.GetParam<TileModel>(SparkActionParamKeys.DestinationTile);

			// A null path keeps the unit where it stands.
			List<int> movementTiles = null;
			if (!destination.Equals(unit.currentTile))
			{
				SwfPath path = pathfinder.FindSmartPath(unit.currentTile, destination, unit);
				movementTiles = path.pathTiles.GetPathUids();
			}

			WaitUnitPlayerCommand waitCommand = CreateCommand<WaitUnitPlayerCommand>().Init();
			waitCommand.InitMovement(unit.uid, movementTiles, false);
			return new List<IPlayerCommand> { waitCommand };
		}

		protected override bool GenerateActionParamsCollection(List<SparkActionParams> actionParamsCollection, ISparkBlackboard sparkBlackboard)
		{
			PlayerStateModel controllingPlayer = sparkBlackboard.GetData<PlayerStateModel>(SparkBlackboardKeys.ControllingPlayer);

			foreach (UnitModel unit in controllingPlayer.units)
			{
				if (unit.movedThisTurn || unit.currentTile == null || unit.activeRange == null)
				{
					continue;
				}

				foreach (TileModel tile in unit.activeRange.walkableTiles)
				{
					// Only empty tiles: stopping on a transport is a load, not a move.
					bool isOwnTile = (object) tile == (object) unit.currentTile;
					if (!isOwnTile && (tile.unit != null || pathfinder.FindValidPath(unit.currentTile, tile, unit) == null))
					{
						continue;
					}
					SparkActionParams actionParam = CreateActionParam();
					actionParam.AddActionParam(SparkActionParamKeys.Unit, unit);
					actionParam.AddActionParam(SparkActionParamKeys.DestinationTile, tile);
					actionParamsCollection.Add(actionParam);
				}
			}
			return true;
		}

		protected override List<ISparkActionNodeOutputSlotSetup> GenerateActionParamSlots()
		{
			return new List<ISparkActionNodeOutputSlotSetup>
			{
				new SparkActionNodeOutputSlotSetup<UnitModel>(SparkActionParamKeys.Unit),
				new SparkActionNodeOutputSlotSetup<TileModel>(SparkActionParamKeys.DestinationTile)
			};
		}
	}
}
