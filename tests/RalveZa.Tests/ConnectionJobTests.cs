using System;
using System.IO;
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
				int port = game.server.Port;
				NetworkProgressView popup = SaveWhileTheServerIsDown(game);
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
				int port = game.server.Port;
				NetworkProgressView popup = SaveWhileTheServerIsDown(game);

				game.server.Start(port);
				GameSession.Click("retry");
				Assert.Equal("NETWORK_PROGRESS", Key(popup.titleLabel));
				Assert.False(popup.confirmButtonContainer.activeSelf);
				GameSession.RunUntil(() => InventoryJobTests.ServerArmyLine(game).Contains("GRUNT:grunt_military,"));
				Assert.True(popup.gameObject.activeSelf);

				GameSession.RunUntil(() => !popup.gameObject.activeSelf);
			}
		}

		/// <summary>
		/// A force update: the server requires a newer app, so the start chain's app manifests answer
		/// app_update_required. The game shows its FORCE_UPDATE message, whose OK opens the store link, and holds
		/// every later call: no login goes out and the landing screen never comes.
		/// </summary>
		[Fact]
		public void AServerRequiringANewerAppStopsTheStartAtTheForceUpdateMessage()
		{
			using (GameSession game = new GameSession())
			{
				game.server.RequiredAppVersion = new Version(2, 0);
				TextWriter console = Console.Out, errors = Console.Error;
				StringWriter log = new StringWriter();
				Console.SetOut(log);
				Console.SetError(log);
				try
				{
					Program.Boot();
					GameSession.RunUntil(() => log.ToString().Contains("AndroidMessage: FORCE_UPDATE_TITLE") && log.ToString().Contains("OpenURL: market://"));
					int frame = Time.frameCount;
					GameSession.RunUntil(() => Time.frameCount > frame + 100);
				}
				finally
				{
					Console.SetOut(console);
					Console.SetError(errors);
				}
				Assert.Null(UnityEngine.Object.FindObjectOfType<LoginLandingView>());
				Assert.DoesNotContain("[NETWORK_CALL]: login", log.ToString());
			}
		}

		/// <summary>
		/// Boots to HQ with the desert grunt skin owned and its army line on the server, stops the server, saves the
		/// military grunt skin in the line, as the skins screen does, and runs frames until the network popup is up.
		/// </summary>
		static NetworkProgressView SaveWhileTheServerIsDown(GameSession game)
		{
			InventoryJobTests.Seed(game, "grunt_desert", 1);
			game.Start();
			game.OpenHQ();
			GameSession.RunUntil(() => InventoryJobTests.ServerArmyLine(game) != null);
			IArmyLineSaveManager manager = game.Get<IArmyLineSaveManager>();
			game.server.Stop();
			ArmyLine line = manager.LoadArmyLine();
			line.AddUnitSkinId("GRUNT", "grunt_military");
			manager.SaveArmyLine(line);
			NetworkProgressView popup = null;
			GameSession.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<NetworkProgressView>()) != null);
			return popup;
		}

		/// <summary>The localisation key a label of the popup shows.</summary>
		static string Key(LocalizedLabel label)
		{
			return label.GetComponent<TurboLocalize>().key;
		}
	}
}
