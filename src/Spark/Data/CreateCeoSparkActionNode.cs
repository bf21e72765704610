using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Brings the player's CEO (the Dravavik unit its settings name) onto the board next to one
	/// of its HQs, once per match: offered only while no CEO of the player has been deployed. The
	/// CEO costs no funds (the create command does not charge a Dravavik).
	/// </summary>
	[SparkActionNode("CreateCeo")]
	public class CreateCeoSparkActionNode : SparkActionNode
	{
		public override List<IPlayerCommand> GeneratePlayerCommands(SparkActionParams actionParams)
		{
			// The keys read here are the ones GenerateActionParamsCollection writes and
			// GenerateActionParamSlots declares; all three must stay in step.
			string ceoUnitId = actionParams.GetParam<string>(SparkActionParamKeys.CeoConfig);
			string unitSkinId = actionParams.GetParam<string>(SparkActionParamKeys.UnitSkinId);
			TileModel tile = actionParams.GetParam<TileModel>(SparkActionParamKeys.DestinationTile);

			// Marked as newly deploying, so the visuals play the CEO's arrival.
			return new List<IPlayerCommand> { CreateCommand<CreateUnitPlayerCommand>().Init(ceoUnitId, unitSkinId, tile.uid, true) };
		}

		protected override bool GenerateActionParamsCollection(List<SparkActionParams> actionParamsCollection, ISparkBlackboard sparkBlackboard)
		{
			PlayerStateModel controllingPlayer = sparkBlackboard.GetData<PlayerStateModel>(SparkBlackboardKeys.ControllingPlayer);
			MatchModel currentMatch = sparkBlackboard.GetData<MatchModel>(SparkBlackboardKeys.CurrentMatch);

			string ceoUnitId = CreateSparkActionNode.GetUnitId(controllingPlayer, UnitClassId.DRAVAVIK);
			// An empty collection, not false, is how this node offers no CEO.
			if (ceoUnitId == null || !string.IsNullOrEmpty(controllingPlayer.selectedCeoUnitID) || HasDeployedCeo(controllingPlayer))
			{
				return true;
			}
			string unitSkinId = CreateSparkActionNode.GetUnitSkinId(controllingPlayer, UnitClassId.DRAVAVIK);

			foreach (BuildingModel building in controllingPlayer.buildings)
			{
				// HQ ids are matched ignoring case, and an HQ that has no tile can't deploy.
				if (!string.Equals(building.id, UnitClassId.HQ, System.StringComparison.OrdinalIgnoreCase) || building.currentTile == null)
				{
					continue;
				}
				// An HQ without a deploy component deploys to radius 1.
				int deployRange = building.deployComponent == null ? 1 : building.deployComponent.deployRange;
				foreach (TileModel tile in currentMatch.map.grid.GetTilesInRadius(building.currentTile.position, deployRange))
				{
					// Only empty tiles are offered as destinations.
					if (tile.unit != null)
					{
						continue;
					}
					// One option is added per free tile per HQ, so a tile within reach of two HQs
					// is offered twice, each time with a different ProducingBuilding.
					SparkActionParams actionParam = CreateActionParam();
					actionParam.AddActionParam(SparkActionParamKeys.CeoConfig, ceoUnitId);
					actionParam.AddActionParam(SparkActionParamKeys.UnitSkinId, unitSkinId);
					actionParam.AddActionParam(SparkActionParamKeys.ProducingBuilding, building);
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
				new SparkActionNodeOutputSlotSetup<string>(SparkActionParamKeys.CeoConfig),
				new SparkActionNodeOutputSlotSetup<string>(SparkActionParamKeys.UnitSkinId),
				new SparkActionNodeOutputSlotSetup<BuildingModel>(SparkActionParamKeys.ProducingBuilding),
				new SparkActionNodeOutputSlotSetup<TileModel>(SparkActionParamKeys.DestinationTile)
			};
		}

		/// <summary>
		/// A CEO counts as deployed if an HQ has deployed an id with the Dravavik prefix or if any
		/// unit the player owns is a Dravavik.
		/// </summary>
		private static bool HasDeployedCeo(PlayerStateModel player)
		{
			// hqDeployedUnits may be null, and null ids inside it are skipped.
			if (player.hqDeployedUnits != null)
			{
				foreach (string unitId in player.hqDeployedUnits)
				{
					if (unitId != null && unitId.StartsWith(UnitClassId.DRAVAVIK_PREFIX))
					{
						return true;
					}
				}
			}
			foreach (UnitModel unit in player.units)
			{
				if (unit.isDravavik)
				{
					return true;
				}
			}
			return false;
		}
	}
}
