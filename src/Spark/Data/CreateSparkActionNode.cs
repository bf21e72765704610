using System.Collections.Generic;
using RalveZa.Spark.Impl;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Deploys a new unit from one of the AI's buildings: each unit class the building builds,
	/// that the player's settings name a unit for and that the player can pay for, on each empty
	/// tile within the building's deploy range. CEOs are left to the CreateCeo action.
	/// </summary>
	[SparkActionNode("Create")]
	public class CreateSparkActionNode : SparkActionNode
	{
		public override List<IPlayerCommand> GeneratePlayerCommands(SparkActionParams actionParams)
		{
			string unitId = actionParams.GetParam<string>(SparkActionParamKeys.UnitId);
			string unitSkinId = actionParams.GetParam<string>(SparkActionParamKeys.UnitSkinId);
			TileModel tile = actionParams.GetParam<TileModel>(SparkActionParamKeys.DestinationTile);

			return new List<IPlayerCommand> { CreateCommand<CreateUnitPlayerCommand>().Init(unitId, unitSkinId, tile.uid) };
		}

		protected override bool GenerateActionParamsCollection(List<SparkActionParams> actionParamsCollection, ISparkBlackboard sparkBlackboard)
		{
			PlayerStateModel controllingPlayer = sparkBlackboard.GetData<PlayerStateModel>(SparkBlackboardKeys.ControllingPlayer);
			MatchModel currentMatch = sparkBlackboard.GetData<MatchModel>(SparkBlackboardKeys.CurrentMatch);

			foreach (BuildingModel building in controllingPlayer.buildings)
			{
				if (building.deployComponent == null || building.currentTile == null)
				{
					continue;
				}
				foreach (string unitClass in building.buildUnitClassIds)
				{
					string unitId = GetUnitId(controllingPlayer, unitClass);
					if (unitId == null || unitId.StartsWith(UnitClassId.DRAVAVIK_PREFIX))
					{
						continue;
					}
					// Unknown types and CEOs have no template and are skipped.
					UnitModel template = SparkHacks.GetUnitModel(unitId);
					if (template == null || template.deployCost > controllingPlayer.funds)
					{
						continue;
					}
					string unitSkinId = GetUnitSkinId(controllingPlayer, unitClass);
					foreach (TileModel tile in currentMatch.map.grid.GetTilesInRadius(building.currentTile.position, building.deployComponent.deployRange))
					{
						if (tile.unit != null)
						{
							continue;
						}
						SparkActionParams actionParam = CreateActionParam();
						actionParam.AddActionParam(SparkActionParamKeys.ProducingBuilding, building);
						actionParam.AddActionParam(SparkActionParamKeys.UnitId, unitId);
						actionParam.AddActionParam(SparkActionParamKeys.UnitSkinId, unitSkinId);
						actionParam.AddActionParam(SparkActionParamKeys.DestinationTile, tile);
						actionParamsCollection.Add(actionParam);
					}
				}
			}
			return true;
		}

		protected override List<ISparkActionNodeOutputSlotSetup> GenerateActionParamSlots()
		{
			return new List<ISparkActionNodeOutputSlotSetup>
			{
				new SparkActionNodeOutputSlotSetup<BuildingModel>(SparkActionParamKeys.ProducingBuilding),
				new SparkActionNodeOutputSlotSetup<string>(SparkActionParamKeys.UnitId),
				new SparkActionNodeOutputSlotSetup<string>(SparkActionParamKeys.UnitSkinId),
				new SparkActionNodeOutputSlotSetup<TileModel>(SparkActionParamKeys.DestinationTile)
			};
		}

		/// <summary>
		/// The unit data the player's match settings name for the class; null when they name none.
		/// </summary>
		public static string GetUnitId(PlayerStateModel player, string unitClass)
		{
			if (player.matchSettings == null || player.matchSettings.unitClassIdToUnitDataRefs == null)
			{
				return null;
			}
			string unitId;
			player.matchSettings.unitClassIdToUnitDataRefs.TryGetValue(unitClass, out unitId);
			return unitId;
		}

		/// <summary>
		/// The skin the first of the player's army lines that has the class gives it; null when
		/// none has it.
		/// </summary>
		public static string GetUnitSkinId(PlayerStateModel player, string unitClass)
		{
			if (player.matchSettings == null)
			{
				return null;
			}
			foreach (ArmyLine armyLine in player.matchSettings.armyLines)
			{
				string unitSkinId;
				if (armyLine.GetUnitSkinIdForUnitClassId(unitClass, out unitSkinId))
				{
					return unitSkinId;
				}
			}
			return null;
		}
	}
}
