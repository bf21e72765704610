using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using RalveZa.StandIn;
using strange.extensions.context.impl;
using UnityEngine;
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
			EngineLoop.Reset();
			EngineLoop.persistentDataPath = Path.Combine(Path.GetTempPath(), "ralveza-start-" + Guid.NewGuid().ToString("N"));
			GameServer server = new GameServer();
			server.Start(0);
			try
			{
				PlayerPrefs.SetString("server.host", "127.0.0.1:" + server.Port);
				GameProperties.Load();
				// This device's account has done the FTUE.
				string login = server.HandleRequest("login", Data("\"provider\":\"device\",\"access_token\":\"" + SkuInfoUtil.GetDeviceId() + "\",\"cmds\":[\"allow-account-autocreate\"]"));
				string token = JObject.Parse(login)["session_token"].ToString();
				Assert.Contains("\"ack\":\"success\"", server.HandleRequest("createitem", Data("\"session_token\":\"" + token + "\",\"tag_ids\":[\"ftue\"],\"quantity\":1")));

				Program.Boot();
				EngineLoop.sceneLoaded += AddUISceneContent;

				LoginLandingView landing = null;
				RunUntil(() => (landing = UnityEngine.Object.FindObjectOfType<LoginLandingView>()) != null && landing.GetComponent<LoginLandingMediator>() != null);
				Assert.Equal("http://127.0.0.1:" + server.Port + "/static/", GameProperties.dataBaseUrl);
				Assert.Equal("Start", Localization.Get("START"));

				// The player taps Start.
				landing.startInputDetectable.inputClickSignal.Dispatch(landing.startInputDetectable);
				IUserModel user = ((MVCSContext)UnityEngine.Object.FindObjectOfType<MainRoot>().context).injectionBinder.GetInstance<IUserModel>();
				UINavigationController navigation = null;
				RunUntil(() => (navigation = UnityEngine.Object.FindObjectOfType<UINavigationController>()) != null && navigation.TopViewMeta() != null && navigation.TopViewMeta().name == "headquarters");

				Assert.True(user.loggedIn);
				Assert.Equal(JObject.Parse(login)["turbo_user_id"].ToString(), user.id);
				Assert.NotNull(navigation.TopView().GetComponent<HomeMenuView>());
				Assert.False(landing.gameObject.activeSelf);
			}
			finally
			{
				EngineLoop.sceneLoaded -= AddUISceneContent;
				server.Stop();
				EngineLoop.Reset();
			}
		}

		static string Data(string fields)
		{
			return "data=" + Uri.EscapeDataString("{" + fields + "}");
		}

		/// <summary>
		/// The ui scene's content, which Unity loads from the scene file (scenes are not written here, and the host
		/// creates only the root): the scene view with its navigation controller, back button and tap collider, the
		/// parallax parent and the view mappings of the HQ path, and the garage under the prefab refs.
		/// </summary>
		static void AddUISceneContent(string level, bool additive)
		{
			if (level != GameScene.UI.id)
				return;
			GameObject scene = Child(UnityEngine.Object.FindObjectOfType<UISceneRoot>().gameObject, "UIScene");
			UISceneView view = scene.AddComponent<UISceneView>();
			view.navigationController = scene.AddComponent<UINavigationController>();
			view.backButton = Child(scene, "BackButton");
			view.tapGiantCollider = Child(scene, "TapCollider").AddComponent<InputDetectable>();
			view.navigationController.viewMappings.Add(new UIViewControllerMetaData { name = "parallax", view = Child(scene, "parallax").transform });
			foreach (string name in new[] { "mainview", "headquarters" })
				view.navigationController.viewMappings.Add(new UIViewControllerMetaData { name = name, route = "app://" + name, viewPrefab = Resources.Load<GameObject>("Prefabs/UI/Views/" + name).transform });
			GameObject refs = Child(scene, "PrefabRefs");
			Child(refs, "GarageScene").AddComponent<GarageSceneView>();
			refs.AddComponent<UIScenePrefabRefs>();
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>Runs frames, paced a little so that the server's answers arrive, until the condition holds (a minute at most).</summary>
		static void RunUntil(Func<bool> condition)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(clock.Elapsed.TotalSeconds < 60, "timed out");
				EngineLoop.RunFrame();
				Thread.Sleep(2);
			}
		}
	}
}
