// A plain stand-in of the game's server: the repository's design data, served as static files and read
// where a request needs it (experience levels, catalog tags, upgrade costs, achievement rewards).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Files live under &lt;repository&gt;/Assets/StreamingAssets: the data manifest at
	/// manifests/client.json lists each data file (id, version, path), the file itself being at
	/// data/&lt;path from its id on&gt;, as the client's ManifestFileDataProvider places it.
	/// A missing or unreadable file reads as no data.
	/// </summary>
	public class DesignData
	{
		public const string MANIFEST_PATH = "manifests/client.json";

		private readonly string streamingAssets;
		private readonly Dictionary<string, object> cache = new Dictionary<string, object>();

		public DesignData(string repositoryRoot)
		{
			streamingAssets = Path.GetFullPath(Path.Combine(repositoryRoot, "Assets", "StreamingAssets"));
		}

		/// <summary>
		/// The folder holding RalveZa.sln, above the current directory or above this assembly.
		/// </summary>
		public static string FindRepositoryRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					if (File.Exists(Path.Combine(dir.FullName, "RalveZa.sln")))
					{
						return dir.FullName;
					}
				}
			}
			throw new DirectoryNotFoundException("No folder holding RalveZa.sln above " + Directory.GetCurrentDirectory() + " or " + AppContext.BaseDirectory);
		}

		public static string ContentType(string path)
		{
			switch (Path.GetExtension(path))
			{
				case ".json": return "application/json";
				case ".csv":
				case ".properties":
				case ".txt": return "text/plain";
				default: return "application/octet-stream";
			}
		}

		/// <summary>
		/// The bytes of StreamingAssets/&lt;path&gt;, or null when absent or outside that folder.
		/// </summary>
		public byte[] ReadStatic(string path)
		{
			string full = Path.GetFullPath(Path.Combine(streamingAssets, path));
			if (!full.StartsWith(streamingAssets + Path.DirectorySeparatorChar) || !File.Exists(full))
			{
				return null;
			}
			return File.ReadAllBytes(full);
		}

		/// <summary>
		/// The newest file of a data id, read into the type the client's provider reads it into;
		/// default when there is none.
		/// </summary>
		public T Load<T>(string dataId) where T : class
		{
			object loaded;
			if (!cache.TryGetValue(dataId, out loaded))
			{
				loaded = null;
				try
				{
					byte[] manifest = ReadStatic(MANIFEST_PATH);
					ManifestVO<ManifestFileVO> parsed = manifest == null ? null : JsonConvert.DeserializeObject<ManifestVO<ManifestFileVO>>(Encoding.UTF8.GetString(manifest));
					ManifestFileVO file = parsed == null || parsed.files == null ? null : parsed.files.Where(f => f.id == dataId).OrderByDescending(f => f.version).FirstOrDefault();
					if (file != null)
					{
						byte[] bytes = ReadStatic("data/" + file.outputPath) ?? ReadStatic(file.path);
						if (bytes != null)
						{
							loaded = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes));
						}
					}
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: design data " + dataId + " unreadable: " + e.Message);
				}
				cache[dataId] = loaded;
			}
			return loaded as T;
		}

		/// <summary>
		/// The product catalog's tags of a template; none when the template is not in it.
		/// </summary>
		public List<string> ProductTags(string templateId)
		{
			List<ProductVO> catalog = Load<List<ProductVO>>("product-catalog");
			ProductVO product = catalog == null ? null : catalog.FirstOrDefault(p => p.id == templateId);
			return product != null && product.tag_ids != null ? product.tag_ids : new List<string>();
		}

		/// <summary>
		/// The highest level of the experience table whose experience the xp reaches; 1 without a
		/// table.
		/// </summary>
		public long LevelForXP(long xp)
		{
			List<ExperienceVO> table = Load<List<ExperienceVO>>("experience");
			if (table == null || table.Count == 0)
			{
				return 1;
			}
			IEnumerable<ExperienceVO> reached = table.Where(row => row.experience <= xp);
			return reached.Any() ? reached.Max(row => row.level) : table.Min(row => row.level);
		}

		/// <summary>
		/// Reward entry ids of the experience table's rows passed on the way from one level to
		/// another.
		/// </summary>
		public List<string> LevelRewards(long fromLevel, long toLevel)
		{
			List<ExperienceVO> table = Load<List<ExperienceVO>>("experience") ?? new List<ExperienceVO>();
			return table.Where(row => row.level > fromLevel && row.level <= toLevel && row.reward_entry_ids != null)
				.SelectMany(row => row.reward_entry_ids).ToList();
		}

		/// <summary>
		/// Feature unlock tags of the experience table's rows up to the level.
		/// </summary>
		public List<string> LevelFeatures(long level)
		{
			List<ExperienceVO> table = Load<List<ExperienceVO>>("experience") ?? new List<ExperienceVO>();
			return table.Where(row => row.level <= level && row.feature_unlock_tag != null).SelectMany(row => row.feature_unlock_tag).ToList();
		}

		public UpgradeVO Upgrade(string upgradeId)
		{
			List<UpgradeVO> upgrades = Load<List<UpgradeVO>>("upgrade");
			return upgrades == null ? null : upgrades.FirstOrDefault(upgrade => upgrade.id == upgradeId);
		}

		public AchievementVO Achievement(string achievementId)
		{
			List<AchievementVO> achievements = Load<List<AchievementVO>>("achievement");
			return achievements == null ? null : achievements.FirstOrDefault(achievement => achievement.id == achievementId);
		}
	}
}
