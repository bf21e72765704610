/*
 * Declares the results-screen signals and ResultsScreenSignalParams, the object several of them
 * share. It carries a match, balance and inventory item lists, an optional follow-up MatchVO and a
 * flag for returning to the previous UI. The remaining signals carry a MatchModel or nothing.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
namespace RalveZa
{
	public class ShowResultsScreenSignal : Signal<MatchModel>
	{
	}

	public class ShowResultsScreenWithRewardsSignal : Signal<ResultsScreenSignalParams>
	{
	}

	public class PopulateResultsScreenSignal : Signal<MatchModel>
	{
	}

	public class PopulateResultsScreenMatchRewardsSignal : Signal<ResultsScreenSignalParams>
	{
	}

	public class HideResultsScreenSignal : Signal
	{
	}

	public class ExitMatchSignal : Signal<ResultsScreenSignalParams>
	{ }

	public class ExitResultsScreenButtonSignal : Signal
    {

    }

	public class ResultsScreenSignalParams
	{
		public MatchModel match;
		public List<ItemVO> balanceUpdate;
		public List<ItemVO> inventoryItems;
		// Take the User to this exact MatchVO - useful in multiplayer when you want to show the next match in a series
		public MatchVO matchToLoadAfter;
		public bool returnToPreviousUI;

		/// <summary>
		/// Only match is required. Both lists and the follow-up match default to null, and
		/// returnToPreviousUI defaults to true, so passing just a match leaves that flag set.
		/// </summary>
		public ResultsScreenSignalParams(MatchModel match, List<ItemVO> balanceUpdate = null, List<ItemVO> inventoryItems = null, MatchVO matchToLoadAfter = null, bool returnToPreviousUI = true)
		{
			this.match = match;
			this.balanceUpdate = balanceUpdate;
			this.inventoryItems = inventoryItems;
			this.matchToLoadAfter = matchToLoadAfter;
			this.returnToPreviousUI = returnToPreviousUI;
		}
	}
}
