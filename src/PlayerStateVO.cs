/*
 * Per-player match state: funds and income, deployed units, stats, objective progress, painted
 * tiles and the chosen unit id.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class PlayerStateVO
	{
		public int		funds;

		
		public List<string> hqDeployedUnits;
		
		public MatchPlayerStatsVO stats;
				
		public int fundsIncome;
		
		public int objectivesBonusPoints;

		public List<int> paintedTileIds;

		public string selectedCeoUnitID;

		public List<ObjectiveStateVO> objectiveStates;

		public string custom_state_data;

		public int accumulatedResponseReward;

		public SparkMatchDataVO sparkData;
		
		/// <summary>
		/// The lists and stats start empty rather than null, so code can add to them at once.
		/// sparkData and custom_state_data stay null.
		/// </summary>
		public PlayerStateVO()
		{
			hqDeployedUnits = new List<string> ();
			stats = new MatchPlayerStatsVO ();
			paintedTileIds = new List<int> ();
			objectiveStates = new List<ObjectiveStateVO> ();
		}

	}

	
}
