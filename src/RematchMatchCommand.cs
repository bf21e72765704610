/*
 * Starts a new match against the same opponent, or on the same practice mission, then leaves the
 * finished match. The command stays retained until the match service calls back. On success the
 * new match is loaded as current; on error the message is shown to the user.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class RematchMatchCommand : Command
	{
		[Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<PvpMapVO> pvpMapData { get; set; }

		[Inject]
		public ExitMatchSignal exitMatchSignal {get; set;}

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<MissionVO> missionData {get; set;}

		public override void Execute()
		{
			// With no current match there is nothing to rematch, and the command ends without
			// being retained.
			if( currentMatchService.currentMatch == null )
			{
				return;
			}

			Retain();

			MatchModel match = currentMatchService.currentMatch;

			if(MatchType.PVP == match.type)
			{
				// The opponent is whichever of the first two players is not the current user.
				string opponentId = (userModel.id == match.players[0].id) ? match.players[1].id : match.players[0].id;
				// An opponent id of "UNKNOWN" cannot be challenged, so the finished match is only
				// exited.
				if(opponentId == "UNKNOWN")
				{
					exitMatchSignal.Dispatch(new ResultsScreenSignalParams(match));
					Release();
					return;
				}

				matchService.CreatePVPMatch(match.map.id, opponentId, OnMatchCreated, OnError);
			}
			else if(match.type == MatchType.PVE && match.vo.metadata != null && match.vo.metadata.ContainsKey(MatchService.PRACTICE_MODE_META_KEY))
			{
				// Only PVE matches whose metadata holds the practice-mode key are replayed, using
				// the mission of their template id; other match types request nothing but still
				// exit below.
				MissionVO missionData = this.missionData.GetItemData(match.vo.match_template_id);
				matchService.CreateDailyInvasionMatch(missionData, OnMatchCreated, OnError);
			}

			// Leaves the finished match once the new one is asked for: leaving reloads the match data
			// (maps, missions) that creating the new match reads.
			exitMatchSignal.Dispatch(new ResultsScreenSignalParams(match));
		}

		private void OnMatchCreated(MatchVO matchVO)
		{
			messageService.HideMessage();
			currentMatchService.LoadCurrentMatch(matchVO);
			Release();
		}

		private void OnError(string errorMessage)
		{
			messageService.HideMessage();
			messageService.ShowError(errorMessage, true);
			Release();
		}

	}
}
