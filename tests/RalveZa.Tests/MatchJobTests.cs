using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalveZa.Tests
{
	public class MatchJobTests
	{
		/// <summary>
		/// Accepting a campaign mission (PveMapDetailsView.OnAccept) creates a PVE match on the server with the
		/// mission as its template and the mission's match settings; it becomes the campaign match, on the player's
		/// turn (beside the practice match the server made). Surrendering it (OnSurrenderButton) archives it and
		/// completes it on the server as a surrender won by the CPU.
		/// </summary>
		[Fact]
		public void AMissionMatchIsCreatedFromTheMissionAndItsSurrenderCompletesIt()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				IMatchService matches = game.Get<IMatchService>();
				IUserModel user = game.Get<IUserModel>();
				MissionVO mission = game.Get<IVersionedKeyedGameDataProvider<MissionVO>>()["mission_outpost"];
				MatchVO created = null;
				string error = null;

				matches.CreateMissionMatch(mission, match => created = match, message => error = message);
				GameSession.RunUntil(() => created != null || error != null);

				Assert.Null(error);
				Assert.Same(created, user.currentCampaignMatch);
				Assert.Equal(new[] { created }, matches.MatchesOfTypeWithYourTurn(MatchType.PVE.id).Except(matches.PracticeMatches()));
				JObject onServer = (JObject)GetMatch(game, created.match_id)["matches"][0];
				Assert.Equal("pve", (string)onServer["match_type"]);
				Assert.Equal("mission_outpost", (string)onServer["match_template_id"]);
				Assert.Equal("outpost", (string)onServer["map_id"]);
				Assert.Equal(game.userId, (string)onServer["current_turn_id"]);
				Assert.Equal("mission_outpost", (string)JObject.Parse((string)onServer["match_settings"])["id"]);

				matches.SurrenderMatch(user.currentCampaignMatch);
				Assert.Empty(matches.MatchesOfTypeWithYourTurn(MatchType.PVE.id).Except(matches.PracticeMatches()));
				GameSession.RunUntil(() => (string)GetMatch(game, created.match_id)["matches"][0]["state"] == MatchServerState.COMPLETED_SURRENDER.id);
				Assert.Equal("CPU", (string)GetMatch(game, created.match_id)["matches"][0]["winner_id"]);
			}
		}

		/// <summary>
		/// Quick match (LoadQuickMatchCommand): the first player entering a map's matchmaker waits until another
		/// enters it; the two are then paired in one PVP match. Each reads the match id
		/// from its matchmaker item, deletes the item and gets the match, which the client keeps with the map's
		/// default settings among its active matches.
		/// </summary>
		[Fact]
		public void TwoPlayersEnteringTheQuickMatchArePairedInOneMatch()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				IMatchService matches = game.Get<IMatchService>();
				bool found = false;
				MatchVO match = null;
				string error = null;

				matches.EnterMatchmaking("outpost", () => found = true, created => match = created, message => error = message);
				string opponentToken = LogInOtherPlayer(game, out string opponentId);
				string session = "\"session_token\":\"" + opponentToken + "\"";
				// The second client enters as the game's does, on a thread of its own: whichever enters first waits.
				string opponentMatchId = null;
				Task opponent = Task.Run(() =>
				{
					string txn = (string)game.Request("entermatchmaker", session + ",\"match_queue\":\"outpost\"")["matchmaker_txn_id"];
					JToken item = game.Request("getitem", session + ",\"item_id\":[\"" + txn + "\"]")["items"][0];
					game.Request("deleteitem", session + ",\"item_id\":\"" + item["item_id"] + "\"");
					opponentMatchId = (string)game.Request("getmatch", session + ",\"match_id\":[\"" + item["data"] + "\"]")["matches"][0]["match_id"];
				});
				GameSession.RunUntil(() => opponent.IsCompleted && (match != null || error != null));

				Assert.Null(error);
				Assert.True(found);
				Assert.Equal(opponentMatchId, match.match_id);
				Assert.Equal("pvp", match.match_type);
				Assert.Equal(new[] { game.userId, opponentId }.OrderBy(id => id), match.players.Select(player => player.id).OrderBy(id => id));
				Assert.Equal("pvp_default", (string)JObject.Parse(match.match_settings)["id"]);
				Assert.Equal(new[] { match }, matches.PVPMatchesWithYourTurn().Concat(matches.PVPMatchesWithOpponentTurn()));
				GameSession.RunUntil(() => !game.ServerItems("matchmaker").Any());
			}
		}

		/// <summary>
		/// PvP turns: the creator of a PvP match plays its first turn (the Dravavik deployed from the HQ and moved, the
		/// turn ended): the turn passes to the opponent on the server, which leaves the opponent a match_updated
		/// notification, and the end-of-turn screen takes the player back to the battles menu. When the opponent's turn
		/// comes back (its update, as its client sends it), the player's notification poll puts the match among its
		/// my-turn matches; loading it replays the opponent's turn and gives the player its own.
		/// </summary>
		[Fact]
		public void APvpTurnPassesToTheOpponentAndTheOpponentsTurnIsReplayedWhenTheMatchComesBack()
		{
			using (GameSession game = new GameSession())
			{
				string opponentToken = LogInOtherPlayer(game, out string opponentId);
				game.Start();
				game.OpenHQ();
				IMatchService matches = game.Get<IMatchService>();
				ICurrentMatchService current = game.Get<ICurrentMatchService>();
				MatchVO created = null;
				matches.CreatePVPMatch("outpost", opponentId, match => created = match, error => Assert.Fail(error));
				GameSession.RunUntil(() => created != null);
				current.LoadCurrentMatch(created);
				GameSession.RunUntil(() => IsPlayersTurn());

				MatchPlayJobTests.Tap(0, 0);
				GameSession.Click("DeployCell");
				MatchPlayJobTests.Tap(1, 0);
				MatchPlayJobTests.Tap(1, 0);
				GameSession.Click("EndTurnButton");
				GameSession.RunUntil(() => (string)GetMatch(game, created.match_id)["matches"][0]["current_turn_id"] == opponentId);
				string session = "\"session_token\":\"" + opponentToken + "\"";
				JToken notification = game.Request("getitem", session + ",\"tag_ids\":[\"notification\"]")["items"].Last();
				Assert.Contains("match_updated", notification["tag_ids"].Select(tag => (string)tag));
				Assert.Equal(created.match_id, (string)notification["data"]);
				GameSession.Click("tapToReveal");
				GameSession.Click("goToBattles");

				// The opponent's turn: its settings added, the state at its turn's start, its end of turn.
				JObject onServer = (JObject)GetMatch(game, created.match_id)["matches"][0];
				JObject settings = JObject.Parse((string)onServer["match_settings"]);
				((JArray)settings["playerMatchSettings"]).Add(settings["playerMatchSettings"][0].DeepClone());
				game.Request("updatematch", session + ",\"match_id\":\"" + created.match_id + "\",\"match_settings\":" + Newtonsoft.Json.JsonConvert.ToString(settings.ToString()) +
					",\"previous_snapshot\":" + Newtonsoft.Json.JsonConvert.ToString((string)onServer["final_snapshot"]) +
					",\"turn_actions\":" + Newtonsoft.Json.JsonConvert.ToString((string)onServer["turn_actions"] + "#[end,]") + ",\"next_player_id\":\"" + game.userId + "\"");
				GameSession.RunUntil(() => matches.PVPMatchesWithYourTurn().Any(match => match.match_id == created.match_id));
				current.LoadCurrentMatch(matches.MatchById(created.match_id));
				GameSession.RunUntil(() => IsPlayersTurn() && current.currentMatch.state.currentTurn == 2);

				Assert.Equal(new[] { "EndTurnPlayerCommand" }, current.currentMatch.turnActions.GetTurnCommands(1).Select(command => command.GetType().Name));
				Assert.Equal(game.userId, current.currentMatch.state.currentPlayerState.id);
				Assert.Equal("unit_dravavik_charge_0", current.currentMatch.map.grid.GetTileAt(1, 0).unit.id);
			}
		}

		static bool IsPlayersTurn()
		{
			BattleFlowMediator flow = UnityEngine.Object.FindObjectOfType<BattleFlowMediator>();
			return flow != null && flow.battleFlowStateMachine != null && flow.battleFlowStateMachine.currentState is BattleFlowPlayerTurnState;
		}

		/// <summary>That match is the current one and its battle flow waits for the player's turn.</summary>
		static bool PlayersTurn(ICurrentMatchService current, string matchId)
		{
			return current.currentMatch != null && current.currentMatch.id == matchId && IsPlayersTurn();
		}

		/// <summary>
		/// Pass and play (DebugPnpButtonView / MissionDebugButtonView): CreatePassAndPlayMatch creates a PNP match on
		/// the server against "Player 2" with the map's default settings, on the player's turn, and
		/// keeps it among the active matches.
		/// </summary>
		[Fact]
		public void APassAndPlayMatchIsCreatedAgainstPlayerTwo()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				IMatchService matches = game.Get<IMatchService>();
				MatchVO created = null;
				string error = null;

				matches.CreatePassAndPlayMatch("outpost", null, match => created = match, message => error = message);
				GameSession.RunUntil(() => created != null || error != null);

				Assert.Null(error);
				Assert.Equal(new[] { created }, matches.MatchesOfTypeWithYourTurn(MatchType.PNP.id));
				JObject onServer = (JObject)GetMatch(game, created.match_id)["matches"][0];
				Assert.Equal("pnp", (string)onServer["match_type"]);
				Assert.Equal(new[] { game.userId, "Player 2" }, onServer["players"].Select(player => (string)player["id"]));
				Assert.Equal(game.userId, (string)onServer["current_turn_id"]);
				Assert.Equal("pvp_default", (string)JObject.Parse((string)onServer["match_settings"])["id"]);
			}
		}

		/// <summary>
		/// A rematch from a PvP match's results: surrendered from the pause menu, the results' rematch button
		/// (RematchMatchCommand) asks for a new PvP match on the same map against the same opponent and leaves the
		/// finished one; the new match is created on the server, becomes the current match and loads (with the data the
		/// finished match was loaded from) up to the player's turn, where its pause menu opens.
		/// </summary>
		[Fact]
		public void ARematchCreatesANewPvpMatchAgainstTheSameOpponentAndLoadsIt()
		{
			using (GameSession game = new GameSession())
			{
				LogInOtherPlayer(game, out string opponentId);
				game.Start();
				game.OpenHQ();
				ICurrentMatchService current = game.Get<ICurrentMatchService>();
				MatchVO first = null;
				game.Get<IMatchService>().CreatePVPMatch("outpost", opponentId, match => first = match, error => Assert.Fail(error));
				GameSession.RunUntil(() => first != null);
				current.LoadCurrentMatch(first);
				GameSession.RunUntil(() => PlayersTurn(current, first.match_id));
				foreach (string button in new[] { "TileSelection", "PauseButton", "SurrenderButton", "yesButton", "RematchButton" })
					GameSession.Click(button);

				GameSession.RunUntil(() => current.currentMatch != null && current.currentMatch.id != first.match_id && PlayersTurn(current, current.currentMatch.id));
				JObject rematch = (JObject)GetMatch(game, current.currentMatch.id)["matches"][0];
				Assert.Equal(MatchType.PVP.id, (string)rematch["match_type"]);
				Assert.Equal("outpost", (string)rematch["map_id"]);
				Assert.Equal(new[] { game.userId, opponentId }, rematch["players"].Select(player => (string)player["id"]));
				GameSession.Click("TileSelection");
				GameSession.Click("PauseButton");
				GameSession.RunUntil(() => UnityEngine.Object.FindObjectOfType<PauseMenuView>().isOpen);
			}
		}

		/// <summary>
		/// A finished PvP match's itemized rewards, one row per seat as the server pays them: each row's response
		/// reward is its own seat's, also for a player in the second seat.
		/// </summary>
		[Fact]
		public void EachSeatsRewardCarriesItsOwnResponseReward()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				MatchStateVO state = new MatchStateVO();
				state.playerStates.Add(new PlayerStateVO { accumulatedResponseReward = 30 });
				state.playerStates.Add(new PlayerStateVO { accumulatedResponseReward = 7 });
				MatchVO match = new MatchVO { match_type = "pvp", state = "completed-victory", final_snapshot = state.GetSerializedState(),
					players = new List<PlayerVO> { new PlayerVO { id = "opponent" }, new PlayerVO { id = game.userId } } };

				int[,] reward = game.Get<IMatchService>().CalculateItemizedMatchCurrencyReward(match, "opponent", false);

				Assert.Equal(new[] { 30, 7 }, new[] { reward[0, 2], reward[1, 2] });
			}
		}

		/// <summary>
		/// The invasion menu, from the battles menu's invasion entry, lists the practice match that the server made of the
		/// design data's first mission; a tap on its cell loads it to the player's turn. Surrendered, its results' rematch
		/// (RematchMatchCommand, CreateDailyInvasionMatch) makes the next practice match of that mission and loads it.
		/// </summary>
		[Fact]
		public void TheInvasionMenuLoadsThePracticeMatchWhoseRematchMakesTheNext()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				ICurrentMatchService current = game.Get<ICurrentMatchService>();
				string practiceId = game.Get<IMatchService>().PracticeMatches().Single().match_id;
				foreach (string button in new[] { "battlesButton", "invasionButton", "invasionMatch" })
					GameSession.Click(button);
				GameSession.RunUntil(() => PlayersTurn(current, practiceId));
				Assert.Equal("mission_outpost", current.currentMatch.vo.match_template_id);

				foreach (string button in new[] { "TileSelection", "PauseButton", "SurrenderButton", "yesButton", "RematchButton" })
					GameSession.Click(button);
				GameSession.RunUntil(() => current.currentMatch != null && current.currentMatch.id != practiceId && PlayersTurn(current, current.currentMatch.id));
				JObject next = (JObject)GetMatch(game, current.currentMatch.id)["matches"][0];
				Assert.Equal("mission_outpost", (string)next["match_template_id"]);
				Assert.NotNull(next["metadata"][MatchService.PRACTICE_MODE_META_KEY]);
			}
		}

		static JObject GetMatch(GameSession game, string matchId)
		{
			return game.Request("getmatch", "\"session_token\":\"" + game.sessionToken + "\",\"match_id\":[\"" + matchId + "\"]");
		}

		static string LogInOtherPlayer(GameSession game, out string id)
		{
			JObject login = game.Request("login", "\"provider\":\"device\",\"access_token\":\"other-device\",\"cmds\":[\"allow-account-autocreate\"]");
			id = (string)login["turbo_user_id"];
			return (string)login["session_token"];
		}
	}
}
