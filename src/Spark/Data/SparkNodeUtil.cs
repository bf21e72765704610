using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Board look-ups that several Intel nodes share.
	/// </summary>
	public static class SparkNodeUtil
	{
		/// <summary>
		/// The living unit of units nearest to tile by grid distance, skipping exclude and units off
		/// the board; on a tie the first in the list wins. Null when none is left.
		/// </summary>
		public static UnitModel GetClosestUnit(TileModel tile, List<UnitModel> units, UnitModel exclude)
		{
			UnitModel closest = null;
			int closestDistance = int.MaxValue;
			if (tile == null || units == null)
			{
				return null;
			}
			foreach (UnitModel unit in units)
			{
				if (unit == exclude || unit.currentTile == null || !unit.IsAlive())
				{
					continue;
				}
				int distance = tile.Distance(unit.currentTile);
				if (distance < closestDistance)
				{
					closestDistance = distance;
					closest = unit;
				}
			}
			return closest;
		}

		/// <summary>
		/// The player's HQ, else its first building, else null (also for a null player).
		/// </summary>
		public static BuildingModel GetBase(PlayerStateModel player)
		{
			if (player == null || player.buildings.Count == 0)
			{
				return null;
			}
			foreach (BuildingModel building in player.buildings)
			{
				if (string.Equals(building.id, UnitClassId.HQ, System.StringComparison.OrdinalIgnoreCase))
				{
					return building;
				}
			}
			return player.buildings[0];
		}

		/// <summary>
		/// Move points plus the longest reach of any attack: the farthest tile the unit can hit
		/// this turn on open ground. An attack that cannot move and act adds its reach to 0 moves.
		/// </summary>
		public static int GetThreatRange(UnitModel unit)
		{
			int threatRange = 0;
			foreach (AttackComponentModel attack in unit.GetAttackComponents())
			{
				int reach = 0;
				foreach (int range in attack.range)
				{
					if (range > reach)
					{
						reach = range;
					}
				}
				int moves = attack.canMoveAndAct ? unit.movePoints : 0;
				if (moves + reach > threatRange)
				{
					threatRange = moves + reach;
				}
			}
			return threatRange;
		}
	}
}
