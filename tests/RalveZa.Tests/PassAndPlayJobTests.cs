using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class PassAndPlayJobTests
	{
		/// <summary>
		/// The battles menu's debug button makes a pass-and-play match on the outpost map and loads it to the first
		/// player's turn; the pause menu's surrender, confirmed, ends it: the server has it completed as a surrender
		/// won by the other seat, and the results screen shows the defeat and the match stats; its battles button goes
		/// back to the battles menu.
		/// </summary>
		[Fact]
		public void TheDebugButtonMakesAPassAndPlayMatchWhoseSurrenderEndsItOnTheResultsScreen()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				GameSession.Click("battlesButton");
				GameSession.Click("MissionDebugButton");
				BattleFlowMediator flow = null;
				GameSession.RunUntil(() => (flow = Object.FindObjectOfType<BattleFlowMediator>()) != null && flow.battleFlowStateMachine != null && flow.battleFlowStateMachine.currentState is BattleFlowPlayerTurnState);
				MatchModel match = game.Get<ICurrentMatchService>().currentMatch;
				Assert.Equal(MatchType.PNP.id, match.type.id);
				Assert.Equal("outpost", match.map.id);

				GameSession.Click("PauseButton");
				GameSession.Click("SurrenderButton");
				GameSession.Click("yesButton");
				ResultsScreenView results = null;
				GameSession.RunUntil(() => (results = Object.FindObjectOfType<ResultsScreenView>()) != null && results.gameObject.activeInHierarchy);
				JObject onServer = (JObject)game.Request("getmatch", "\"session_token\":\"" + game.sessionToken + "\",\"match_id\":[\"" + match.id + "\"]")["matches"][0];
				Assert.Equal(MatchServerState.COMPLETED_SURRENDER.id, (string)onServer["state"]);
				Assert.Equal(match.vo.players[1].id, (string)onServer["winner_id"]);
				GameSession.RunUntil(() => results.winLossLabel.label.text == "DEFEAT");

				// Its stats button pushes the match stats, a row a stat for both seats; their back button returns.
				GameSession.Click("StatsButton");
				GameSession.RunUntil(() => Object.FindObjectsOfType<MatchStatsTableEntryView>().Length == 7);
				GameSession.Click("BackButton");
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "results");
				GameSession.Click("BattlesButton");
				GameSession.RunUntil(() => Object.FindObjectOfType<BattlesMenuView>() != null && Object.FindObjectOfType<BattlesMenuView>().gameObject.activeInHierarchy);
			}
		}
	}
}
