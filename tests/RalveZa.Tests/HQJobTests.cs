using System.Linq;
using System.Reflection;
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
		/// setting switched there is saved in PlayerPrefs.
		/// </summary>
		[Fact]
		public void TheSettingsButtonPushesTheSettingsAndTheBackButtonReturnsToHQ()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				EngineLoop.sceneLoaded += AddHQScreens;
				UINavigationController navigation = game.OpenHQ();
				HomeMenuView hq = navigation.TopView().GetComponent<HomeMenuView>();
				GameSession.RunUntil(() => hq.GetComponent<HomeMenuMediator>() != null);
				GameSettingsView settings = AddView<GameSettingsView>("gamesettings");

				hq.settingsButton.inputDetectable.inputClickSignal.Dispatch(hq.settingsButton.inputDetectable);
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "gamesettings" && settings.GetComponent<GameSettingsMediator>() != null);
				Assert.True(settings.gameObject.activeInHierarchy);
				Assert.Equal("NOT_LOGGED_IN", settings.loggedInAsLabel.GetComponent<TurboLocalize>().key);

				// Sound effects switched off in the settings are saved off.
				settings.SoundFxInputDetectable.gameObject.AddComponent<UIToggle>().value = false;
				settings.SoundFxInputDetectable.inputClickSignal.Dispatch(settings.SoundFxInputDetectable);
				Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsInt.AUDIO_SOUNDFX_ON.key, 1));

				game.Get<BackButtonClickedSignal>().Dispatch(BackButtonClickedCommand.EBackButtonType.Normal);
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "headquarters" && hq.gameObject.activeInHierarchy);
				Assert.False(settings.gameObject.activeSelf);
				Assert.False(navigation.IsViewOnStack("gamesettings"));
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
				EngineLoop.sceneLoaded += AddHQScreens;
				UINavigationController navigation = game.OpenHQ();
				MessagePortalView portal = UINavigationController.ViewByName("messageportal").view.GetComponent<MessagePortalView>();

				GameSession.RunUntil(() => navigation.TopViewMeta().name == "messageportal" && portal.GetComponent<MessagePortalMediator>() != null);
				Assert.Equal("NEWS_TITLE", portal.titleLabel.GetComponent<TurboLocalize>().key);
				JToken saved = null;
				GameSession.RunUntil(() => (saved = JObject.Parse(game.ServerItem(itemId)["data"].ToString()))["view_counter_current"].Value<long>() == 1);
				Assert.Equal(3, saved["view_counter_max"].Value<long>());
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
				EngineLoop.sceneLoaded += AddHQScreens;
				UINavigationController navigation = game.OpenHQ();
				float shown = Time.time;

				GameSession.RunUntil(() => Time.time > shown + 3);
				Assert.Equal("headquarters", navigation.TopViewMeta().name);
				Assert.False(UINavigationController.ViewByName("messageportal").view.gameObject.activeSelf);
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

		/// <summary>
		/// HQ as the UI scene held it: the headquarters view made from its prefab before it is pushed, with its
		/// buttons' inputs, widgets and colliders and the garage input's detectors (the second level of its
		/// serialized references, which the prefab stand-in leaves null), the garage's references, and the user
		/// profile bar and message portal that HQ opens.
		/// </summary>
		static void AddHQScreens(string level, bool additive)
		{
			if (level != GameScene.UI.id)
				return;
			UINavigationController navigation = Object.FindObjectOfType<UISceneView>().navigationController;
			UIViewControllerMetaData meta = navigation.viewMappings.Single(mapping => mapping.name == "headquarters");
			GameObject parallax = navigation.viewMappings.Single(mapping => mapping.name == "parallax").view.gameObject;
			GameObject holder = GameSession.Child(parallax, "hq");
			holder.SetActive(false);
			GameObject hq = Object.Instantiate(meta.viewPrefab.gameObject, holder.transform);
			hq.name = meta.name;
			HomeMenuView view = hq.GetComponent<HomeMenuView>();
			foreach (Component button in new Component[] { view.battlesButton, view.dravavikUpgradesButton, view.unitUpgradesButton, view.settingsButton, view.leaderboardsButton, view.achievementsButton, view.dailyQuestsButton, view.facebookButton, view.garageInputView })
			{
				Fill(button);
				if (button.GetComponent<UIWidget>() == null)
					button.gameObject.AddComponent<UIWidget>();
				foreach (InputDetectable input in button.GetComponentsInChildren<InputDetectable>(true))
					input.gameObject.AddComponent<BoxCollider>();
			}
			Fill(Object.FindObjectOfType<GarageSceneView>());
			meta.view = hq.transform;
			holder.SetActive(true);
			AddView<UserProfileView>("userprofile");
			AddView<MessagePortalView>("messageportal");
		}

		/// <summary>
		/// A modal as the UI scene's view mappings held it, under the scene view: the view with a widget, its
		/// serialized references as blank children (as a prefab's deserialization gives them), and the Back
		/// function for the back button.
		/// </summary>
		static T AddView<T>(string name) where T : Component
		{
			GameObject go = GameSession.Child(Object.FindObjectOfType<UISceneView>().gameObject, name);
			go.SetActive(false);
			go.AddComponent<UIWidget>();
			T view = go.AddComponent<T>();
			Fill(view);
			UINavigationController.viewMappingsDictionary.Add(name, new UIViewControllerMetaData { name = name, route = "app://" + name, view = go.transform, backButtonFunc = EBackButtonFunc.Back });
			return view;
		}

		/// <summary>Gives each null public reference of the component a blank child holding what it asks for.</summary>
		static void Fill(Component component)
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(component) == null))
			{
				if (field.FieldType == typeof(GameObject))
					field.SetValue(component, GameSession.Child(component.gameObject, field.Name));
				else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
					field.SetValue(component, GameSession.Child(component.gameObject, field.Name).AddComponent(field.FieldType));
			}
		}
	}
}
