using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class HQJobTests
	{
		/// <summary>
		/// HQ's settings button: HomeMenuMediator pushes the settings modal through the navigation service, which
		/// hides HQ and presents the settings view with its mediator. The back button (BackButtonClickedSignal, run
		/// by BackButtonClickedCommand with the view's Back function) pops the modal and presents HQ again. A sound
		/// setting switched there is saved in PlayerPrefs. The back key on HQ asks to quit (QuitRequestCommand's
		/// Android dialog, answered yes by its stand-in) and the application quits.
		/// </summary>
		[Fact]
		public void TheSettingsButtonPushesTheSettingsAndTheBackButtonReturnsToHQ()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				HomeMenuView hq = navigation.TopView().GetComponent<HomeMenuView>();

				GameSession.Click("settingsButton");
				GameSettingsView settings = null;
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "gamesettings" && (settings = navigation.TopView().GetComponent<GameSettingsView>()).GetComponent<GameSettingsMediator>() != null);
				Assert.True(settings.gameObject.activeInHierarchy);
				Assert.Equal("NOT_LOGGED_IN", settings.loggedInAsLabel.GetComponent<TurboLocalize>().key);

				// Sound effects switched off in the settings are saved off; the depth of field switched on is saved on.
				GameSession.Click("soundFx");
				Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsInt.AUDIO_SOUNDFX_ON.key, 1));
				GameSession.Click("dof");
				Assert.Equal(1, PlayerPrefs.GetInt("PostFx_DofBloom_ON", 0));

				game.Get<BackButtonClickedSignal>().Dispatch(BackButtonClickedCommand.EBackButtonType.Normal);
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "headquarters" && hq.gameObject.activeInHierarchy);
				Assert.False(settings.gameObject.activeSelf);
				Assert.False(navigation.IsViewOnStack("gamesettings"));

				GameSession.RunUntil(() => HostInput.Run("key Escape", System.IO.TextWriter.Null));
				GameSession.RunUntil(() => Application.isQuitting);
			}
		}

		/// <summary>
		/// The settings' debug menu: a server host and a data branch typed into its fields are saved in PlayerPrefs
		/// and the game's settings. Facebook connect takes the sign-in stand-in's error: the game's error path runs
		/// once (the native dialog stand-in answers retry, and that login stays open) and the settings stay logged out.
		/// </summary>
		[Fact]
		public void TheDebugMenuSavesHostAndBranchAndFacebookConnectTakesItsErrorOnce()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				GameSession.Click("settingsButton");
				GameSession.RunUntil(() => HostInput.Run("type serverHost 127.0.0.1:1", System.IO.TextWriter.Null));
				GameSession.RunUntil(() => HostInput.Run("type dataBranch other", System.IO.TextWriter.Null));
				Assert.Equal("127.0.0.1:1", PlayerPrefs.GetString(PlayerPrefsString.SERVER_HOST.key));
				Assert.Equal("other", PlayerPrefs.GetString(PlayerPrefsString.DATA_BRANCH.key));
				Assert.Equal("other", GameProperties.dataBranch);

				GameSession.Click("fbLogin");
				IStateMachine<FacebookAuthBlackboard> facebook = game.Get<IStateMachine<FacebookAuthBlackboard>>();
				GameSession.RunUntil(() => facebook.currentState is FacebookLoggingInState);
				int frame = Time.frameCount;
				GameSession.RunUntil(() => Time.frameCount > frame + 30);
				Assert.IsType<FacebookLoggingInState>(facebook.currentState);
				Assert.Equal("NOT_LOGGED_IN", navigation.TopView().GetComponent<GameSettingsView>().loggedInAsLabel.GetComponent<TurboLocalize>().key);
			}
		}

		/// <summary>
		/// The message portal: with a keycard tagged news_enabled and an unseen news item on the server,
		/// MessagePortalService reads the news_item inventory, HQ pushes MESSAGE_PORTAL once it has settled, the
		/// portal shows the item and marks it viewed, and the raised view counter is saved on the server
		/// (updateitem).
		/// </summary>
		[Fact]
		public void NewsOnAnEnabledKeycardOpensThePortalAndIsSavedAsViewed()
		{
			using (GameSession game = new GameSession())
			{
				string itemId = SeedNews(game, "\"keycard\",\"news_enabled\"");
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				MessagePortalView portal = null;

				GameSession.RunUntil(() => navigation.TopViewMeta().name == "messageportal" && (portal = navigation.TopView().GetComponent<MessagePortalView>()).GetComponent<MessagePortalMediator>() != null);
				Assert.Equal("NEWS_TITLE", portal.titleLabel.GetComponent<TurboLocalize>().key);
				JToken saved = null;
				GameSession.RunUntil(() => (saved = JObject.Parse(game.ServerItem(itemId)["data"].ToString()))["view_counter_current"].Value<long>() == 1);
				Assert.Equal(3, saved["view_counter_max"].Value<long>());
			}
		}

		/// <summary>
		/// The portal's cancel button closes it (MessagePortalMediator's GoToHQ): HQ is on top again.
		/// </summary>
		[Fact]
		public void ThePortalsCancelClosesItBackToHQ()
		{
			using (GameSession game = new GameSession())
			{
				SeedNews(game, "\"keycard\",\"news_enabled\"");
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "messageportal" && navigation.TopView().GetComponent<MessagePortalMediator>() != null);

				GameSession.Click("cancel");
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "headquarters" && !navigation.IsViewOnStack("messageportal"));
			}
		}

		/// <summary>
		/// The news gate: without a keycard tagged news_enabled, HQ settles past the portal's delay and stays on top,
		/// and the news item's view counter on the server is left as it was.
		/// </summary>
		[Fact]
		public void NewsStaysHiddenWithoutTheNewsEnabledKeycard()
		{
			using (GameSession game = new GameSession())
			{
				string itemId = SeedNews(game, "\"keycard\"");
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				float shown = Time.time;

				GameSession.RunUntil(() => Time.time > shown + 3);
				Assert.Equal("headquarters", navigation.TopViewMeta().name);
				Assert.Null(UINavigationController.ViewByName("messageportal").view);
				Assert.Equal(0, JObject.Parse(game.ServerItem(itemId)["data"].ToString())["view_counter_current"].Value<long>());
			}
		}

		/// <summary>A keycard with the given tags and an unseen news item (viewable three times) on the server.</summary>
		static string SeedNews(GameSession game, string keycardTags)
		{
			game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"tag_ids\":[" + keycardTags + "],\"quantity\":1");
			string news = "{\"type\":\"default\",\"content_title_id\":\"NEWS_TITLE\",\"content_body_ids\":[\"NEWS_BODY\"],\"content_image_url_id\":\"NEWS_IMAGE\",\"action\":\"none\",\"metadata\":{},\"priority\":1,\"expiration_date\":4102444800000,\"view_counter_max\":3,\"view_counter_current\":0}";
			return game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"tag_ids\":[\"news_item\"],\"quantity\":1,\"data\":" + JsonConvert.ToString(news))["items"][0]["item_id"].ToString();
		}
	}
}
