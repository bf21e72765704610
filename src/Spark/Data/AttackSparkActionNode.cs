/*
 * Turns every visible enemy a unit can hit into attack options, then into a command.
 * GenerateActionParamsCollection walks the controlling player's units and, for each attack
 * component, picks candidate standing tiles. CheckAttackPosition keeps the reachable ones as
 * pooled parameter sets under four keys. GeneratePlayerCommands later reads those keys back from a
 * chosen set and builds one attack command, adding a path when the standing tile is not the unit's
 * current tile.
 */
using System.Collections.Generic;
using System.Linq;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	[SparkActionNode("Attack")]
	public class AttackSparkActionNode : SparkActionNode
	{

		[Inject] public ISwfPathfinder pathfinder { get; set; }

		public override List<IPlayerCommand> GeneratePlayerCommands(SparkActionParams actionParams)
		{
			List<IPlayerCommand> commands = new List<IPlayerCommand>();

			UnitModel unit = actionParams.GetParam<UnitModel>(SparkActionParamKeys.Unit);
			TileModel attackPosition = actionParams.GetParam<TileModel>(SparkActionParamKeys.AttackPosition);
			AttackComponentModel attackComponent = actionParams.GetParam<AttackComponentModel>(SparkActionParamKeys.AttackComponent);
			UnitModel targetUnit = actionParams.GetParam<UnitModel>(SparkActionParamKeys.TargetUnit);

			// The command names the target's uid, the uid of the tile it stands on, and the attack
			// component id.
			AttackUnitPlayerCommand attackCommand =  CreateCommand<AttackUnitPlayerCommand>().Init(new List<int>{targetUnit.uid}, targetUnit.currentTile.uid, attackComponent.id);
			// Stays null when the unit attacks from where it stands, so InitMovement then gets no
			// path.
			List<int> movementTiles = null;
			if (!attackPosition.Equals(unit.currentTile))
			{
				// The route comes from FindSmartPath, although the position was accepted with
				// FindValidPath; its tiles are reduced to uids in order.
				SwfPath path = pathfinder.FindSmartPath(unit.currentTile, attackPosition, unit);
				movementTiles = path.pathTiles.Select((tile) =>
				{
					return tile.uid;
				}).ToList();
			}
			attackCommand.InitMovement(unit.uid, movementTiles, false);
			commands.Add(attackCommand);
			return commands;
		}

		protected override bool GenerateActionParamsCollection(List<SparkActionParams> actionParamsCollection, ISparkBlackboard sparkBlackboard)
		{
			PlayerStateModel controllingPlayer = sparkBlackboard.GetData<PlayerStateModel>(SparkBlackboardKeys.ControllingPlayer);
			MatchModel currentMatch = sparkBlackboard.GetData<MatchModel>(SparkBlackboardKeys.CurrentMatch);

			foreach (UnitModel unit in controllingPlayer.units)
			{
				if (unit.movedThisTurn)
				{
					continue;
				}

				// A tile counts only if it holds a unit that is an enemy of this unit's owner and
				// visible to the controlling player.
				IEnumerable<TileModel> attackableEnemyTiles = unit.activeRange.attackableTiles.Where((tile) =>
				{
					return tile.unit != null && tile.unit.IsEnemy(unit.owner) &&
							controllingPlayer.vision.IsUnitVisible(tile.unit, null);
				});

				foreach (TileModel enemyTile in attackableEnemyTiles)
				{
					foreach (AttackComponentModel attackComponent in unit.GetAttackComponents())
					{
						// A component that can move and act may strike from any tile
						// GetTilesInRange returns around the enemy for its range; any other
						// component strikes only from the current tile.
						if (attackComponent.canMoveAndAct)
						{
							IEnumerable<TileModel> attackablePositions = currentMatch.map.grid.GetTilesInRange(enemyTile.position, attackComponent.range);
							foreach (TileModel attackablePosition in attackablePositions)
							{
								CheckAttackPosition(unit, enemyTile.unit, attackablePosition, attackComponent, actionParamsCollection);
							}
						}
						else
						{
							CheckAttackPosition(unit, enemyTile.unit, unit.currentTile, attackComponent, actionParamsCollection);
						}
					}

				}

			}

			// Returns true on every path, even when nothing was added.
			return true;
		}

		protected override List<ISparkActionNodeOutputSlotSetup> GenerateActionParamSlots()
		{
			return new List<ISparkActionNodeOutputSlotSetup>
			{
				new SparkActionNodeOutputSlotSetup<UnitModel>(SparkActionParamKeys.Unit),
				new SparkActionNodeOutputSlotSetup<UnitModel>(SparkActionParamKeys.TargetUnit),
				new SparkActionNodeOutputSlotSetup<AttackComponentModel>(SparkActionParamKeys.AttackComponent),
				new SparkActionNodeOutputSlotSetup<TileModel>(SparkActionParamKeys.AttackPosition)
			};
		}

		/// <summary>
		/// The current tile passes the empty-tile test by reference match even though this unit
		/// stands on it. Every accepted position adds one params set, so one target can yield many
		/// entries across positions and components.
		/// </summary>
		private void CheckAttackPosition(UnitModel unit, UnitModel targetUnit, TileModel attackPosition, AttackComponentModel attackComponent, List<SparkActionParams> actionParamsCollection)
		{
			//Check if there is a friendly unit in the way that the active unit can't pass through first.
			if (((object) attackPosition == (object) unit.currentTile || attackPosition.unit == null) &&
				unit.activeRange.IsLocationInMovementRange(attackPosition) &&
				pathfinder.FindValidPath(unit.currentTile, attackPosition, unit) != null)
			{
				SparkActionParams actionParam = CreateActionParam();
				actionParam.AddActionParam(SparkActionParamKeys.Unit, unit);
				actionParam.AddActionParam(SparkActionParamKeys.TargetUnit, targetUnit);
				actionParam.AddActionParam(SparkActionParamKeys.AttackComponent, attackComponent);
				actionParam.AddActionParam(SparkActionParamKeys.AttackPosition, attackPosition);
				actionParamsCollection.Add(actionParam);
			}
		}

	}
}
