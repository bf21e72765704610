using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class MatchPlayJobTests
	{
		/// <summary>
		/// Match play, as far as it runs headless. From HQ the player accepts the outpost mission: the match is created
		/// on the server and becomes the campaign match; loading it on the player's first turn sends the match settings
		/// (two players, the data-file hashes) to the server with updatematch; the match scene loads with the match as
		/// the current match; its battle flow initialises that match for the device's user (the map from its bundle,
		/// the units' and buildings' game objects) and, once the turn-start trigger gives the player control, enters
		/// the player's turn.
		/// </summary>
		[Fact]
		public void AnAcceptedMissionIsCreatedSetUpOnTheServerAndReachesThePlayersTurnInTheMatchScene()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				MissionVO mission = game.Get<IVersionedKeyedGameDataProvider<MissionVO>>()["mission_outpost"];
				ICurrentMatchService current = game.Get<ICurrentMatchService>();
				MatchVO created = null;
				game.Get<IMatchService>().CreateMissionMatch(mission, match =>
				{
					created = match;
					current.LoadCurrentMatch(match);
				}, error => Assert.Fail(error));

				BattleFlowMediator flow = null;
				GameSession.RunUntil(() => (flow = Object.FindObjectOfType<BattleFlowMediator>()) != null && flow.battleFlowStateMachine != null && flow.battleFlowStateMachine.currentState is BattleFlowPlayerTurnState);

				Assert.Same(created, game.Get<IUserModel>().currentCampaignMatch);
				JObject match = (JObject)game.Request("getmatch", "\"session_token\":\"" + game.sessionToken + "\",\"match_id\":[\"" + created.match_id + "\"]")["matches"][0];
				Assert.Equal(MatchType.PVE.id, (string)match["match_type"]);
				Assert.Equal("mission_outpost", (string)match["match_template_id"]);
				JObject settings = JObject.Parse((string)match["match_settings"]);
				Assert.Equal(2, ((JArray)settings["playerMatchSettings"]).Count);
				Assert.False(string.IsNullOrEmpty((string)settings["staticMatchData"]));

				Assert.Equal(created.match_id, current.currentMatch.id);
				Assert.Equal("outpost", current.currentMatch.map.id);
				Assert.Same(current.currentMatch, flow.blackboard.currentMatch);
				Assert.Equal(game.userId, flow.blackboard.deviceUserId);
				List<UnitModel> units = current.currentMatch.state.playerStates.SelectMany(player => player.units).ToList();
				Assert.Equal(4, units.Count);
				Assert.All(units, unit => Assert.NotNull(MatchSceneRoot.instance.unitGameObjectService.GetGameObject(unit)));
			}
		}
	}
}
