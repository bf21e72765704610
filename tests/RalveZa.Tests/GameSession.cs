using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using RalveZa.StandIn;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	/// <summary>
	/// The game as the Player runs it, against the server's stand-in in this process on a free port. Start boots it
	/// to the landing screen; OpenHQ taps Start and runs frames until HQ is the current view. The device's account is
	/// made on the server first and has done the FTUE.
	/// </summary>
	public sealed class GameSession : IDisposable
	{
		public readonly GameServer server = new GameServer();
		public readonly string userId;
		readonly string firstToken;
		public LoginLandingView landing;

		public GameSession()
		{
			NewProcess();
			EngineLoop.persistentDataPath = Path.Combine(Path.GetTempPath(), "ralveza-test-" + Guid.NewGuid().ToString("N"));
			server.Start(0);
			PlayerPrefs.SetString("server.host", "127.0.0.1:" + server.Port);
			GameProperties.Load();
			JObject login = Request("login", "\"provider\":\"device\",\"access_token\":\"" + SkuInfoUtil.GetDeviceId() + "\",\"cmds\":[\"allow-account-autocreate\"]");
			userId = login["turbo_user_id"].ToString();
			firstToken = login["session_token"].ToString();
			Request("createitem", "\"session_token\":\"" + firstToken + "\",\"tag_ids\":[\"ftue\"],\"quantity\":1");
		}

		/// <summary>The account's session token: the game's own once its login has replaced the first.</summary>
		public string sessionToken
		{
			get
			{
				return UnityEngine.Object.FindObjectOfType<MainRoot>() != null && Get<IUserModel>().loggedIn ? Get<IUserModel>().turboSessionToken : firstToken;
			}
		}

		/// <summary>Boots MainRoot and runs frames until the landing screen waits for the player.</summary>
		public void Start()
		{
			Program.Boot();
			RunUntil(() => (landing = UnityEngine.Object.FindObjectOfType<LoginLandingView>()) != null && landing.GetComponent<LoginLandingMediator>() != null);
		}

		/// <summary>The player taps Start on the landing screen; frames run until HQ is the current view.</summary>
		public UINavigationController OpenHQ()
		{
			Click("StartButton");
			UINavigationController navigation = null;
			RunUntil(() => (navigation = UnityEngine.Object.FindObjectOfType<UINavigationController>()) != null && navigation.TopViewMeta() != null && navigation.TopViewMeta().name == "headquarters");
			return navigation;
		}

		/// <summary>The app is closed and started again on this device: its PlayerPrefs and the server's store stay.</summary>
		public void Restart()
		{
			NewProcess();
			Program.Boot();
		}

		/// <summary>What the main context binds under T (its cross-context bindings included).</summary>
		public T Get<T>()
		{
			return ((MVCSContext)UnityEngine.Object.FindObjectOfType<MainRoot>().context).injectionBinder.GetInstance<T>();
		}

		/// <summary>Sends a request to the server directly, as another client would, and returns its answer.</summary>
		public JObject Request(string method, string fields)
		{
			return JObject.Parse(server.HandleRequest(method, "data=" + Uri.EscapeDataString("{" + fields + "}")));
		}

		/// <summary>The account's items on the server with the tag (empty when it has none).</summary>
		public JArray ServerItems(string tag)
		{
			return (JArray)Request("getitem", "\"session_token\":\"" + sessionToken + "\",\"tag_ids\":[\"" + tag + "\"]")["items"] ?? new JArray();
		}

		/// <summary>The account's item on the server with the id.</summary>
		public JToken ServerItem(string itemId)
		{
			return Request("getitem", "\"session_token\":\"" + sessionToken + "\",\"item_id\":[\"" + itemId + "\"]")["items"][0];
		}

		/// <summary>The account's balance of the currency (currency_soft, currency_hard) on the server.</summary>
		public long ServerBalance(string currency)
		{
			JObject answer = Request("getproductentry", "\"session_token\":\"" + sessionToken + "\",\"product_entry_ids\":[\"none\"]");
			return answer["currency_balance"].Single(item => item["tag_ids"][0].ToString() == currency)["quantity"].Value<long>();
		}

		/// <summary>Runs frames, paced a little so that the server's answers arrive, until the condition holds (a minute at most).</summary>
		public static void RunUntil(Func<bool> condition)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(clock.Elapsed.TotalSeconds < 60, "timed out");
				EngineLoop.RunFrame();
				Thread.Sleep(2);
			}
		}

		public void Dispose()
		{
			server.Stop();
			EngineLoop.Reset();
		}

		/// <summary>A fresh engine, and a new process as far as the game's once-per-process statics go.</summary>
		static void NewProcess()
		{
			EngineLoop.Reset();
			typeof(MainContextBinder).GetField("mainContextBound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			UINavigationController.viewMappingsDictionary.Clear();
			Ftue.isFtueFlow = false;
		}

		/// <summary>The player's typed `click NAME`, as the Player takes it: frames run until the object is shown.</summary>
		public static void Click(string name)
		{
			RunUntil(() => HostInput.Run("click " + name, TextWriter.Null));
		}

		/// <summary>A new GameObject under the parent.</summary>
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}
	}
}
