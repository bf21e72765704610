using Xunit;

namespace RalveZa.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The start chain, as the Player runs it, against the server's stand-in in this process: settings, manifests,
		/// config, design data, localization and the global triggers load, the session login finds no saved session,
		/// and the landing screen waits for the player. Its Start logs the device's account in on the server, the
		/// user's data loads, the UI scene's navigation gets ready, and a player past the FTUE lands in HQ.
		/// </summary>
		[Fact]
		public void MainRootShowsTheLandingScreenAndItsStartLogsInAndOpensHQ()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				Assert.Equal("http://127.0.0.1:" + game.server.Port + "/static/", GameProperties.dataBaseUrl);
				Assert.Equal("Start", Localization.Get("START"));

				UINavigationController navigation = game.OpenHQ();

				IUserModel user = game.Get<IUserModel>();
				Assert.True(user.loggedIn);
				Assert.Equal(game.userId, user.id);
				Assert.NotNull(navigation.TopView().GetComponent<HomeMenuView>());
				Assert.False(game.landing.gameObject.activeSelf);
			}
		}

		/// <summary>
		/// The next start on the same device: the session saved at the first login logs in by itself (LoginCommand's
		/// SESSION path), so the game opens HQ without the landing screen, for the same account.
		/// </summary>
		[Fact]
		public void TheNextStartLogsInWithTheSavedSessionAndOpensHQ()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				string session = game.sessionToken;

				game.Restart();
				UINavigationController navigation = null;
				GameSession.RunUntil(() =>
				{
					Assert.Null(UnityEngine.Object.FindObjectOfType<LoginLandingView>());
					return (navigation = UnityEngine.Object.FindObjectOfType<UINavigationController>()) != null && navigation.TopViewMeta() != null && navigation.TopViewMeta().name == "headquarters";
				});

				IUserModel user = game.Get<IUserModel>();
				Assert.Equal(game.userId, user.id);
				Assert.Equal(session, user.turboSessionToken);
			}
		}
	}
}
