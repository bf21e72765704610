/*
 * Tracks one player's statistics for a match: values are loaded from a stats record, updated
 * through small counter methods during play, and written back with ToVO.
 */
namespace RalveZa
{
	public class MatchPlayerStatsModel
	{
		public int totalDamage { get; private set; }

		public int highestDamageDealt { get; private set; }
		
		public int unitsConstructed { get; private set; }

		public int fundsSpent { get; private set; }

		public int fundsLooted { get; private set; }

		public int buildingsOwned { get; private set; }

		public int buildingsCaptured { get; private set; }

		public MatchPlayerStatsModel(MatchPlayerStatsVO vo)
		{
			totalDamage = vo.totalDamage;
			highestDamageDealt = vo.highestDamageDealt;
			unitsConstructed = vo.unitsConstructed;
			fundsSpent = vo.fundsSpent;
			fundsLooted = vo.fundsLooted;
			buildingsOwned = vo.buildingsOwned;
			buildingsCaptured = vo.buildingsCaptured;
		}

		public MatchPlayerStatsVO ToVO()
		{
			return new MatchPlayerStatsVO
				       {
					       totalDamage = totalDamage,
					       highestDamageDealt = highestDamageDealt,
					       unitsConstructed = unitsConstructed,
					       fundsSpent = fundsSpent,
					       fundsLooted = fundsLooted,
					       buildingsOwned = buildingsOwned,
					       buildingsCaptured = buildingsCaptured
				       };
		}

		/// <summary>
		/// Keeps a running total and the largest single amount, so adding 30, 50 and 20 gives
		/// totalDamage 100 and highestDamageDealt 50.
		/// </summary>
		public void AddDamage(int damageToAdd)
		{
			totalDamage += damageToAdd;
			if (damageToAdd > highestDamageDealt)
			{
				highestDamageDealt = damageToAdd;
			}
		}
		
		public void UnitConstructed()
		{
			unitsConstructed++;
		}
		
		/// <summary>
		/// Decrements with no lower bound, so a call without a matching UnitConstructed can leave
		/// the count negative.
		/// </summary>
		public void UndoUnitCostruction()
		{
			unitsConstructed--;
		}
		
		public void FundsSpent(int newFundsSpent)
		{
			fundsSpent += newFundsSpent;
		}
		
		public void Looted(int lootAmount)
		{
			fundsLooted += lootAmount;
		}
		
		/// <summary>
		/// Overwrites the count rather than adding to it. buildingsCaptured has no update method
		/// here and keeps its loaded value.
		/// </summary>
		public void InitBuildingsOwned(int numBuildings)
		{
			buildingsOwned = numBuildings;
		}
	}
}
