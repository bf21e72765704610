/*
 * On resume from pause, refreshes the logged-in user's active remote matches and quests; a pause
 * itself does nothing here.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class PauseApplicationCommand : Command
	{
		[Inject]
		public bool paramPaused { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public IQuestService questService { get; set; }

		public override void Execute()
		{
			if (!paramPaused) 
			{
				ResumeGame ();
			}

		}

		private void ResumeGame()
		{
			// A logged-out user gets no refresh.
			if (userModel.loggedIn)
			{
				Logger.Log ("Resume game, retrieving matches and quests", GameLoggerLevel.AUTHENTICATION);
				matchService.RetrieveAllActiveRemoteMatches();
				questService.UpdateQuests ();
			}

		}


	}
}
