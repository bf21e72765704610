/*
 * Loads the static match data named by the match settings' hashes and holds the command open until
 * the controller's completion callback fires.
 */
using strange.extensions.command.impl;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa {
	public class LoadMatchDataFromHashesCommand : Command {
		[Inject]
		public MatchModel paramMatchModel { get; set; }

		[Inject]
		public IMatchDataController matchDataController { get; set; }

		public override void Execute() {
			Retain();
			matchDataController.LoadDataFromHashes(paramMatchModel.settings.vo.staticMatchData, OnMatchDataComplete);
		}

		/// <summary>
		/// The callback's arguments are ignored, so the command releases the same way whatever
		/// result is reported.
		/// </summary>
		private void OnMatchDataComplete(string s, bool b, string arg3) {
			Release();
		}
	}
}
