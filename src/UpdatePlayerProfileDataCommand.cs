/*
 * Sets player levels in the match. The local user's player gets the user's level directly. For
 * real, known PvP opponents, the level is requested from the profile service and written in when
 * the reply arrives. The command is not retained, so those replies may arrive after it has
 * finished.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace RalveZa {
	public class UpdatePlayerProfileDataCommand : Command {
		[Inject]
		public MatchModel paramMatch { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public IPlayerProfileService playerProfileService { get; set; }
		
		public override void Execute() {
			
			// Loop over players in match, find true player, update player stats from profile stats
			foreach(PlayerModel playerModel in paramMatch.players) {
				int opponentLevel = -1;

				bool isPlayer = userModel.id == playerModel.id;
				if(isPlayer) {
					opponentLevel = (int)userModel.level;
					playerModel.level = opponentLevel;
					playerModel.vo.level = opponentLevel;
				} else if(Ftue.isFtueFlow) {
					opponentLevel = 1;
				} else if(paramMatch.type.id == MatchType.PVP.id && playerModel.IsRealPlayer() && !playerModel.IsUnknownPlayer()) {
					playerProfileService.RequestPlayerProfile(playerModel.id, ProfileResponseHandler);
				}
			}

		}

		private void ProfileResponseHandler(GetPlayerProfileResponseVO playerProfile, bool success) {
			if(success) {
				Logger.Debug("Opponent level is " + playerProfile.target_level);
				if(playerProfile.target_level > 0) {
					// Only positive levels are applied; the opponent is found by the reply's
					// target id, and both the model and its vo get the level.
					int opponentIndex = paramMatch.players.GetPlayerIndex(playerProfile.target_turbo_user_id);

					paramMatch.players[opponentIndex].level = playerProfile.target_level;
					paramMatch.players[opponentIndex].vo.level = playerProfile.target_level;
				}

			} else {
				Logger.Error("Profile fetch failed!");
			}
		}
	}
}
