using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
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
		/// and the landing screen waits for the player; its Start logs a new device account in on the server.
		/// </summary>
		[Fact]
		public void MainRootLoadsEverythingShowsTheLandingScreenAndItsStartLogsIn()
		{
			EngineLoop.Reset();
			EngineLoop.persistentDataPath = Path.Combine(Path.GetTempPath(), "ralveza-start-" + Guid.NewGuid().ToString("N"));
			GameServer server = new GameServer();
			server.Start(0);
			try
			{
				PlayerPrefs.SetString("server.host", "127.0.0.1:" + server.Port);
				GameProperties.Load();

				Program.Boot();

				LoginLandingView landing = null;
				RunUntil(() => (landing = UnityEngine.Object.FindObjectOfType<LoginLandingView>()) != null && landing.GetComponent<LoginLandingMediator>() != null);
				Assert.Equal("http://127.0.0.1:" + server.Port + "/static/", GameProperties.dataBaseUrl);
				Assert.Equal("Start", Localization.Get("START"));

				// The player taps Start.
				landing.startInputDetectable.inputClickSignal.Dispatch(landing.startInputDetectable);
				IUserModel user = ((MVCSContext)UnityEngine.Object.FindObjectOfType<MainRoot>().context).injectionBinder.GetInstance<IUserModel>();
				RunUntil(() => user.loggedIn);

				Assert.False(string.IsNullOrEmpty(user.id));
				string ping = server.HandleRequest("ping", "data=" + Uri.EscapeDataString("{\"session_token\":\"" + user.turboSessionToken + "\"}"));
				Assert.Contains("\"ack\":\"success\"", ping);
			}
			finally
			{
				server.Stop();
				EngineLoop.Reset();
			}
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
