using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class ConnectionJobTests
	{
		/// <summary>
		/// The server stops answering while the player is in HQ and saves an army line choice. The save fails to
		/// connect and is tried again, the heartbeat's ping fails and the game goes offline: the network popup shows
		/// the disconnected text with its RETRY button and the server still holds the old line. Once the server
		/// answers again the next heartbeat finds the game online, the popup goes away and the waiting save reaches
		/// the server.
		/// </summary>
		[Fact]
		public void ARequestMadeWhileTheServerIsDownWaitsBehindTheOfflinePopupAndReachesTheServerOnceItIsBack()
		{
			using (GameSession game = new GameSession())
			{
				IArmyLineSaveManager manager = OpenHQWithArmyLine(game);
				int port = game.server.Port;
				game.server.Stop();

				SaveGruntSkin(manager, "grunt_military");
				NetworkProgressView popup = WaitForPopup();
				Assert.Equal("NETWORK_DISCONNECTED", Key(popup.titleLabel));
				Assert.Equal("RETRY", Key(popup.confirmLabel));
				Assert.True(popup.confirmButtonContainer.activeSelf);
				Assert.Contains("GRUNT:grunt_desert,", InventoryJobTests.ServerArmyLine(game));

				game.server.Start(port);
				GameSession.RunUntil(() => InventoryJobTests.ServerArmyLine(game).Contains("GRUNT:grunt_military,"));
				Assert.False(popup.gameObject.activeSelf);
			}
		}

		/// <summary>
		/// With the offline popup up, the player taps RETRY once the server is back: the popup turns to the progress
		/// bar without its button and the waiting save goes out at once, reaching the server while the popup is still
		/// up, before the heartbeat's next ping; that ping then finds the game online and closes the popup.
		/// </summary>
		[Fact]
		public void TappingRetryOnTheOfflinePopupSendsTheWaitingRequestAtOnce()
		{
			using (GameSession game = new GameSession())
			{
				IArmyLineSaveManager manager = OpenHQWithArmyLine(game);
				int port = game.server.Port;
				game.server.Stop();
				SaveGruntSkin(manager, "grunt_military");
				NetworkProgressView popup = WaitForPopup();

				game.server.Start(port);
				popup.confirmButtonInput.inputClickSignal.Dispatch(popup.confirmButtonInput);
				Assert.Equal("NETWORK_PROGRESS", Key(popup.titleLabel));
				Assert.False(popup.confirmButtonContainer.activeSelf);
				GameSession.RunUntil(() => InventoryJobTests.ServerArmyLine(game).Contains("GRUNT:grunt_military,"));
				Assert.True(popup.gameObject.activeSelf);

				GameSession.RunUntil(() => !popup.gameObject.activeSelf);
			}
		}

		/// <summary>Boots to HQ, the desert grunt skin owned, and waits for the account's army line on the server.</summary>
		static IArmyLineSaveManager OpenHQWithArmyLine(GameSession game)
		{
			InventoryJobTests.Seed(game, "grunt_desert", 1);
			game.Start();
			game.OpenHQ();
			GameSession.RunUntil(() => InventoryJobTests.ServerArmyLine(game) != null);
			return game.Get<IArmyLineSaveManager>();
		}

		/// <summary>Chooses another grunt skin and saves the line, as the skins screen does.</summary>
		static void SaveGruntSkin(IArmyLineSaveManager manager, string skin)
		{
			ArmyLine line = manager.LoadArmyLine();
			line.AddUnitSkinId("GRUNT", skin);
			manager.SaveArmyLine(line);
		}

		/// <summary>Runs frames until the network popup is up.</summary>
		static NetworkProgressView WaitForPopup()
		{
			NetworkProgressView popup = null;
			GameSession.RunUntil(() => (popup = Object.FindObjectOfType<NetworkProgressView>()) != null);
			return popup;
		}

		/// <summary>The localisation key a label of the popup shows.</summary>
		static string Key(LocalizedLabel label)
		{
			return label.GetComponent<TurboLocalize>().key;
		}
	}
}
