/*
 * Leaves any current match, then enters matchmaking on a random PvP map and holds the command
 * until matchmaking ends. OnMatchFound only updates the on-screen message. StartQuickPlayMatch
 * loads the returned match and OnMatchMakerError shows the error; both hide the message and
 * release the command.
 */
namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadQuickMatchCommand : strange.extensions.command.impl.Command
    {
        public LoadQuickMatchCommand() : base()
		{
		}

        #region Properties
		[Inject]
		public IMatchService matchService { get; set; }
		
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<PvpMapVO> pvpMapData { get; set; }

		[Inject]
		public ExitMatchSignal exitMatchSignal { get; set; }
		#endregion

		#region Public		
		public override void Execute()
		{
			Retain();

			if (currentMatchService.currentMatch != null)
			{
				// A current match is exited before matchmaking starts, and its details go into the
				// results screen parameters.
				exitMatchSignal.Dispatch(new ResultsScreenSignalParams(currentMatchService.currentMatch));
			}

			messageService.ShowMessage("Entering matchmaking", -1, true);
			matchService.EnterMatchmaking(pvpMapData.GetRandomItemData().id, OnMatchFound, StartQuickPlayMatch, OnMatchMakerError);
		}
		#endregion

		#region Private		
		private void OnMatchFound()
		{
			messageService.ShowMessage("Matchmaking successfully found a match, retrieving...", -1, true);
		}

		private void StartQuickPlayMatch(MatchVO matchVO)
		{
			messageService.HideMessage();
			currentMatchService.LoadCurrentMatch(matchVO);
			Release();
		}

		private void OnMatchMakerError(string errorMessage)
		{
			messageService.HideMessage();
			messageService.ShowError(errorMessage, true);
			// Errors release the command without calling Fail.
			Release();
		}

		#endregion
    }
}
