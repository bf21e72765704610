using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using RalveZa.StandIn;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The start chain, as the Player runs it, against the server's stand-in in this process: settings, manifests,
		/// config, design data, localization and the global triggers load, the session login finds no saved session,
		/// and the landing screen waits for the player.
		/// </summary>
		[Fact]
		public void MainRootLoadsEverythingAgainstTheServerAndShowsTheLandingScreen()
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

				Stopwatch clock = Stopwatch.StartNew();
				LoginLandingView landing = null;
				while (clock.Elapsed.TotalSeconds < 60 && (landing == null || !landing.gameObject.activeInHierarchy))
				{
					EngineLoop.RunFrame();
					Thread.Sleep(2);
					landing = UnityEngine.Object.FindObjectOfType<LoginLandingView>();
				}

				Assert.NotNull(landing);
				Assert.True(landing.gameObject.activeInHierarchy);
				Assert.Equal("http://127.0.0.1:" + server.Port + "/static/", GameProperties.dataBaseUrl);
				Assert.Equal("Start", Localization.Get("START"));
			}
			finally
			{
				server.Stop();
				EngineLoop.Reset();
			}
		}
	}
}
