using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RalveZa.StandIn;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class DataUpdateJobTests
	{
		/// <summary>
		/// The design data update at start (LoadDataManifestCommand, ManifestFileDataProvider): a file whose hash is in
		/// the bundled manifest is read from StreamingAssets, so the first start downloads nothing. When the server's
		/// manifest names a changed file (a new hash), the next start downloads just that file into
		/// persistentDataPath/data and the game reads the new values from it; the start after that finds the hash in
		/// the cache and reuses the file without downloading it again.
		/// </summary>
		[Fact]
		public void AChangedDataFileIsDownloadedOnceAndThenReadFromTheCache()
		{
			string changedRoot = Path.Combine(Path.GetTempPath(), "ralveza-data-" + Guid.NewGuid().ToString("N"));
			GameServer changedServer = new GameServer { RepositoryRoot = changedRoot };
			using (GameSession game = new GameSession())
			{
				try
				{
					game.Start();
					Assert.All(game.Get<IManifestFileDataProvider>().GetListData(), file => Assert.StartsWith(ManifestFileDataProvider.streamingAssetsDataDirPath + "/", file.localPath));
					Assert.Equal(100, game.Get<IKeyedGameDataProvider<ExperienceVO>>()["2"].experience);
					string[] cachedBefore = CachedFiles();

					string downloaded = ServeChangedExperienceTable(changedRoot, changedServer);
					game.Restart();
					WaitForLanding();
					Assert.Equal(cachedBefore.Append(downloaded).OrderBy(path => path), CachedFiles().OrderBy(path => path));
					Assert.Equal(downloaded, game.Get<IManifestFileDataProvider>()["experience.1.a"].localPath);
					Assert.Equal(120, game.Get<IKeyedGameDataProvider<ExperienceVO>>()["2"].experience);

					DateTime written = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					File.SetLastWriteTimeUtc(downloaded, written);
					game.Restart();
					WaitForLanding();
					Assert.Equal(written, File.GetLastWriteTimeUtc(downloaded));
					Assert.Equal(downloaded, game.Get<IManifestFileDataProvider>()["experience.1.a"].localPath);
					Assert.Equal(120, game.Get<IKeyedGameDataProvider<ExperienceVO>>()["2"].experience);
				}
				finally
				{
					changedServer.Stop();
					Directory.Delete(changedRoot, true);
					foreach (string file in Directory.GetFiles(ManifestFileDataProvider.persistentDataDirPath, "*", SearchOption.AllDirectories).Where(path => path.Contains("/experience/")))
						File.Delete(file);
				}
			}
		}

		/// <summary>
		/// The server's data after an update: a copy of StreamingAssets whose experience table asks 120 XP for level 2,
		/// stored under its new hash and named so in the manifest, served by a second server the device now uses.
		/// Returns where the game is to store the downloaded file.
		/// </summary>
		static string ServeChangedExperienceTable(string root, GameServer server)
		{
			string assets = Path.Combine(root, "Assets", "StreamingAssets");
			foreach (string file in Directory.GetFiles(Path.Combine(EngineLoop.assetsPath, "StreamingAssets"), "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(assets, Path.GetRelativePath(Path.Combine(EngineLoop.assetsPath, "StreamingAssets"), file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			string oldHash = "d0cae307b8895168fd4d0b18b658b803";
			string table = File.ReadAllText(Path.Combine(assets, "data", "experience", oldHash + ".json")).Replace("\"level\": 2, \"experience\": 100", "\"level\": 2, \"experience\": 120");
			string newHash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(table))).ToLowerInvariant();
			File.WriteAllText(Path.Combine(assets, "data", "experience", newHash + ".json"), table);
			string manifest = Path.Combine(assets, "manifests", "client.json");
			File.WriteAllText(manifest, File.ReadAllText(manifest).Replace(oldHash, newHash));

			server.Start(0);
			PlayerPrefs.SetString("server.host", "127.0.0.1:" + server.Port);
			GameProperties.Load();
			return ManifestFileDataProvider.persistentDataDirPath + "/experience/" + newHash + ".json";
		}

		/// <summary>The data files the device holds in persistentDataPath/data.</summary>
		static string[] CachedFiles()
		{
			return Directory.GetFiles(ManifestFileDataProvider.persistentDataDirPath, "*", SearchOption.AllDirectories);
		}

		/// <summary>Runs frames until the start chain has shown the landing screen.</summary>
		static void WaitForLanding()
		{
			LoginLandingView landing = null;
			GameSession.RunUntil(() => (landing = UnityEngine.Object.FindObjectOfType<LoginLandingView>()) != null && landing.GetComponent<LoginLandingMediator>() != null);
		}
	}
}
