using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using RalveZa.StandIn;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class MatchPlayJobTests
	{
		/// <summary>
		/// Match play and the tutorial mission. From HQ the player accepts the outpost mission: the match is created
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

				// The player's turn, tapped as the Player's `tap X Y` taps tiles: the Dravavik (4 moves) is selected; a
				// tile 6 steps away is out of its reach, so the game moves nothing; a tile in reach, tapped twice, is its
				// move.
				MatchModel model = current.currentMatch;
				UnitModel charge = model.map.grid.GetTileAt(1, 0).unit;
				Tap(1, 0);
				GameSession.RunUntil(() => flow.blackboard != null && charge.activeRange != null);
				Tap(5, 2);
				Tap(5, 2);
				Assert.Same(model.map.grid.GetTileAt(1, 0), charge.currentTile);
				Assert.Empty(model.turnActions.GetTurnCommands(0));
				Tap(1, 0);
				Tap(2, 1);
				Tap(2, 1);
				GameSession.RunUntil(() => charge.currentTile == model.map.grid.GetTileAt(2, 1) && charge.movedThisTurn);

				// The HUD's end-turn button ends the turn; the CPU's agent moves both its units toward the player's
				// nearest unit and ends its turn, and the turn comes back to the player.
				UnitModel grunt = model.map.grid.GetTileAt(5, 3).unit;
				UnitModel tank = model.map.grid.GetTileAt(4, 4).unit;
				GameSession.Click("EndTurnButton");
				GameSession.RunUntil(() => model.state.currentTurn == 2 && flow.battleFlowStateMachine.currentState is BattleFlowPlayerTurnState);
				Assert.Equal(new[] { "WaitUnitPlayerCommand", "WaitUnitPlayerCommand", "EndTurnPlayerCommand" }, model.turnActions.GetTurnCommands(1).Select(command => command.GetType().Name));
				Assert.Same(model.map.grid.GetTileAt(4, 1), grunt.currentTile);
				Assert.Same(model.map.grid.GetTileAt(4, 2), tank.currentTile);

				// An attack: tapping the enemy grunt from the Dravavik's reach shows the damage prediction; tapping it again
				// attacks, and the grunt's health drops to the predicted value.
				Tap(2, 1);
				Tap(4, 1);
				DamageExchangeInfoPanelView prediction = null;
				GameSession.RunUntil(() => (prediction = Object.FindObjectOfType<DamageExchangeInfoPanelView>()) != null && prediction.contents.activeInHierarchy);
				int predicted = int.Parse(prediction.defenderHpAfter.label.text);
				Assert.True(predicted < model.map.grid.GetTileAt(4, 1).unit.hp);
				Tap(4, 1);
				GameSession.RunUntil(() => model.turnActions.GetTurnCommands(2).Any(command => command is AttackUnitPlayerCommand));
				Assert.Equal(predicted, model.map.grid.GetTileAt(4, 1).unit.hp);

				// The next turn's attack kills the grunt, the CPU's last infantry: the tutorial's objective is complete and
				// the game is over. The server completes the match as a victory and pays the mission's reward (its product
				// entry); the results show, and after a tap the tutorial asks for a name, saved on the account's name item,
				// then grants its keycards (the name's, then CompleteFtueCommand's) and leaves the match for HQ's greeting.
				GameSession.Click("EndTurnButton");
				GameSession.RunUntil(() => model.state.currentTurn == 4 && flow.battleFlowStateMachine.currentState is BattleFlowPlayerTurnState);
				Tap(3, 1);
				Tap(4, 1);
				Tap(4, 1);
				GameSession.RunUntil(() => Object.FindObjectOfType<ResultsScreenView>() != null);
				Assert.Equal("completed-victory", (string)game.Request("getmatch", "\"session_token\":\"" + game.sessionToken + "\",\"match_id\":[\"" + created.match_id + "\"]")["matches"][0]["state"]);
				Assert.Equal(ServerStore.STARTING_SOFT + 250, game.ServerBalance("currency_soft"));
				GameSession.Click("tap");
				// A blank name is refused by the screen's own check: nothing is sent and Done stays off.
				GameSession.RunUntil(() => HostInput.Run("type nameInput   ", TextWriter.Null));
				string nameItem = game.ServerItems("name_turbo_username")[0]["item_id"].ToString();
				GameSession.RunUntil(() => HostInput.Run("look", TextWriter.Null));
				Assert.Null(game.ServerItem(nameItem)["data"]);
				Assert.False(Object.FindObjectOfType<CreateUserNameView>().doneInputDetectable.GetComponent<Collider>().enabled);
				GameSession.RunUntil(() => HostInput.Run("type nameInput  Ralve Corp ", TextWriter.Null));
				GameSession.RunUntil(() => game.ServerItem(nameItem)["data"] != null);
				Assert.Equal("Ralve Corp", game.ServerItem(nameItem)["data"].ToString());
				GameSession.Click("done");
				GenericConfirmationDialogView greeting = null;
				// (The session's account holds an ftue item already: GameSession starts it past the FTUE intro.)
				GameSession.RunUntil(() => (greeting = Object.FindObjectOfType<GenericConfirmationDialogView>()) != null && game.ServerItems(Ftue.ftueKeycardTag).Count == 2);
				Assert.Equal("Welcome, Ralve Corp!", greeting.titleLabel.label.text);
				Assert.Single(game.ServerItems(Ftue.corpNameKeycardTag));
				GameSession.RunUntil(() => current.currentMatch == null);
			}
		}

		/// <summary>The player's typed `tap X Y`, as the Player takes it.</summary>
		internal static void Tap(int x, int y)
		{
			GameSession.RunUntil(() => HostInput.Run("tap " + x + " " + y, TextWriter.Null));
		}
	}
}
