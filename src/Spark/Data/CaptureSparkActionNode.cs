/*
 * Turns each building within reach of a unit into capture candidates and each chosen candidate
 * into an attack command. GenerateActionParamsCollection walks the AI's ready units, the target
 * buildings and each unit's attack components, and hands every possible firing tile to
 * CheckAttackPosition, which stores the four values declared by GenerateActionParamSlots.
 * GeneratePlayerCommands reads those same four keys back. The injected pathfinder is used both to
 * test that a firing tile is reachable and to plan the route taken to it.
 */
using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Goes after a building that is not the AI's own. A building falls when the unit that stands
	/// for it is worn down, so the command is the attack a human would give on that unit, from
	/// where the attacker stands or after moving to a tile in range.
	/// </summary>
	[SparkActionNode("Capture")]
	public class CaptureSparkActionNode : SparkActionNode
	{
		[Inject] public ISwfPathfinder pathfinder { get; set; }

		public override List<IPlayerCommand> GeneratePlayerCommands(SparkActionParams actionParams)
		{
			UnitModel unit = actionParams.GetParam<UnitModel>(SparkActionParamKeys.Unit);
			BuildingModel target = actionParams.GetParam<BuildingModel>(SparkActionParamKeys.CaptureTarget);
			AttackComponentModel attackComponent = actionParams.GetParam<AttackComponentModel>(SparkActionParamKeys.AttackComponent);
			TileModel attackPosition = actionParams.GetParam<TileModel>(SparkActionParamKeys.AttackPosition);

			UnitModel buildingUnit = target.associatedUnitBuilding;
			// The attack is aimed at the uid of the unit that stands for the building, not at the
			// building itself, and carries the building's tile uid.
			AttackUnitPlayerCommand attackCommand = CreateCommand<AttackUnitPlayerCommand>().Init(new List<int> { buildingUnit.uid }, target.currentTile.uid, attackComponent.id);
			List<int> movementTiles = null;
			// When the firing tile is the unit's own tile, movementTiles stays null and the attack
			// is given without a path.
			if (!attackPosition.Equals(unit.currentTile))
			{
				// The route is planned from the current tile to the chosen firing tile;
				// CheckAttackPosition only proved that some valid path exists.
				SwfPath path = pathfinder.FindSmartPath(unit.currentTile, attackPosition, unit);
				movementTiles = path.pathTiles.GetPathUids();
			}
			attackCommand.InitMovement(unit.uid, movementTiles, false);
			return new List<IPlayerCommand> { attackCommand };
		}

		protected override bool GenerateActionParamsCollection(List<SparkActionParams> actionParamsCollection, ISparkBlackboard sparkBlackboard)
		{
			PlayerStateModel controllingPlayer = sparkBlackboard.GetData<PlayerStateModel>(SparkBlackboardKeys.ControllingPlayer);
			MatchModel currentMatch = sparkBlackboard.GetData<MatchModel>(SparkBlackboardKeys.CurrentMatch);

			// Neutral buildings and the opponent's; the AI's own are never targets.
			List<BuildingModel> targets = new List<BuildingModel>();
			if (currentMatch.state.neutralBuildings != null)
			{
				targets.AddRange(currentMatch.state.neutralBuildings);
			}
			PlayerStateModel opponent = currentMatch.state.playerStates.GetOpponent(controllingPlayer);
			if (opponent != null)
			{
				targets.AddRange(opponent.buildings);
			}

			foreach (UnitModel unit in controllingPlayer.units)
			{
				// Units that already moved this turn, or that have no computed range, cannot take
				// a new attack order and are skipped.
				if (unit.movedThisTurn || unit.activeRange == null)
				{
					continue;
				}
				foreach (BuildingModel building in targets)
				{
					UnitModel buildingUnit = building.associatedUnitBuilding;
					// A building with no living unit of its own, or with no tile, offers nothing
					// to wear down.
					if (buildingUnit == null || !buildingUnit.IsAlive() || building.currentTile == null ||
						!unit.activeRange.IsLocationInAttackRange(building.currentTile))
					{
						continue;
					}
					foreach (AttackComponentModel attackComponent in unit.GetAttackComponents())
					{
						// A component that can move and then act may fire from any tile within its
						// range of the building; with range 2, every tile up to 2 from the
						// building's tile is tested. Other components fire only from where the
						// unit stands.
						if (attackComponent.canMoveAndAct)
						{
							foreach (TileModel position in currentMatch.map.grid.GetTilesInRange(building.currentTile.position, attackComponent.range))
							{
								CheckAttackPosition(unit, building, position, attackComponent, actionParamsCollection);
							}
						}
						else if (attackComponent.IsTileInAttackDistance(unit.currentTile, building.currentTile))
						{
							// A unit with several attack components can add several candidates for
							// the same building and tile, one per component.
							CheckAttackPosition(unit, building, unit.currentTile, attackComponent, actionParamsCollection);
						}
					}
				}
			}
			// Always true; an empty collection just means no capture is possible this turn.
			return true;
		}

		protected override List<ISparkActionNodeOutputSlotSetup> GenerateActionParamSlots()
		{
			// These keys must match the ones CheckAttackPosition adds and GeneratePlayerCommands
			// reads.
			return new List<ISparkActionNodeOutputSlotSetup>
			{
				new SparkActionNodeOutputSlotSetup<UnitModel>(SparkActionParamKeys.Unit),
				new SparkActionNodeOutputSlotSetup<BuildingModel>(SparkActionParamKeys.CaptureTarget),
				new SparkActionNodeOutputSlotSetup<AttackComponentModel>(SparkActionParamKeys.AttackComponent),
				new SparkActionNodeOutputSlotSetup<TileModel>(SparkActionParamKeys.AttackPosition)
			};
		}

		/// <summary>
		/// Same test as the attack action: the tile is the unit's own or empty, lies in its move
		/// range, and a valid path leads there.
		/// </summary>
		private void CheckAttackPosition(UnitModel unit, BuildingModel building, TileModel attackPosition, AttackComponentModel attackComponent, List<SparkActionParams> actionParamsCollection)
		{
			// Reference equality lets the unit's own tile pass even though the unit occupies it;
			// any other tile must have no unit.
			if (((object) attackPosition == (object) unit.currentTile || attackPosition.unit == null) &&
				unit.activeRange.IsLocationInMovementRange(attackPosition) &&
				pathfinder.FindValidPath(unit.currentTile, attackPosition, unit) != null)
			{
				SparkActionParams actionParam = CreateActionParam();
				actionParam.AddActionParam(SparkActionParamKeys.Unit, unit);
				actionParam.AddActionParam(SparkActionParamKeys.CaptureTarget, building);
				actionParam.AddActionParam(SparkActionParamKeys.AttackComponent, attackComponent);
				actionParam.AddActionParam(SparkActionParamKeys.AttackPosition, attackPosition);
				actionParamsCollection.Add(actionParam);
			}
		}
	}
}
