/*
 * Fills the stat rows of an IUnitStatsView. SetMaxValues sets each row's maximum from the global
 * unit limits, and SetUpdatedValues sets each row's current value from a unit.
 */
namespace RalveZa
{
	public static class StatSetterViewUtil
	{
		public static void SetMaxValues(UnitMaxStatsGlobal maxStats, IUnitStatsView maxStatsView)
		{
			// Every row is optional; a view that lacks a row leaves it null, and that stat is
			// skipped.
			if (maxStatsView.healthStat != null)
			{
				maxStatsView.healthStat.SetMaximum(maxStats.health);
			}

			if (maxStatsView.strengthStat != null)
			{
				maxStatsView.strengthStat.SetMaximum(maxStats.strength);
			}

			if (maxStatsView.defenseStat != null)
			{
				maxStatsView.defenseStat.SetMaximum(maxStats.defense);
			}

			if (maxStatsView.movementStat != null)
			{
				maxStatsView.movementStat.SetMaximum(maxStats.movePoints);
			}

			if (maxStatsView.pointValueStat != null)
			{
				maxStatsView.pointValueStat.SetMaximum(maxStats.pointValue);
			}
			
			if (maxStatsView.deployCost != null)
			{
				maxStatsView.deployCost.SetMaximum(maxStats.deployCost);
			}
			
			if (maxStatsView.lootValue != null)
			{
				maxStatsView.lootValue.SetMaximum(maxStats.lootValue);
			}
		}

		/// <summary>
		/// Strength and loot come from the arguments rather than from the unit, so the caller
		/// chooses them; the other stats are read straight from the unit.
		/// </summary>
		public static void SetUpdatedValues(UnitModel unit, int attackValue, int lootValue, IUnitStatsView maxStatsView)
		{
			// Rows skipped here keep whatever value they already had.
			if (maxStatsView.healthStat != null)
			{
				maxStatsView.healthStat.UpdateValues(unit.hp);
			}
			
			if (maxStatsView.strengthStat != null)
			{
				maxStatsView.strengthStat.UpdateValues(attackValue);
			}
			
			if (maxStatsView.defenseStat != null)
			{
				maxStatsView.defenseStat.UpdateValues(unit.armor);
			}
			
			if (maxStatsView.movementStat != null)
			{
				maxStatsView.movementStat.UpdateValues(unit.movePoints);
			}
			
			if (maxStatsView.pointValueStat != null)
			{
				maxStatsView.pointValueStat.UpdateValues(unit.pointValue);
			}
			
			if (maxStatsView.deployCost != null)
			{
				maxStatsView.deployCost.UpdateValues(unit.deployCost);
			}
			
			if (maxStatsView.lootValue != null)
			{
				maxStatsView.lootValue.UpdateValues(lootValue);
			}
		}
	}
}
