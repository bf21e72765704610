using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalveZa.BundlePipeline;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Downloads the bundles of the bundle service's manifest into the bundle cache in the
	/// background, highest download priority first. Bundles already cached or shipped with the
	/// game are skipped. A priority level is available once every bundle of that priority and
	/// above is; callers wait for the level they need.
	/// </summary>
	public class BundleUpdaterService : MonoBehaviour, IBundleUpdaterService
	{
		[Inject]
		public IBundleService bundleService { get; set; }

		[Inject]
		public IRuntimeBundleStorage storage { get; set; }

		/// <summary>
		/// Bundles still to download, highest priority first.
		/// </summary>
		private List<RuntimeManifestBundle> pendingBundles = new List<RuntimeManifestBundle>();

		private bool initialized;
		private bool paused;
		private bool downloading;

		public bool isCurrentlyDownloading
		{
			get { return downloading && !paused; }
		}

		public bool isUpdateComplete
		{
			get { return initialized && pendingBundles.Count == 0; }
		}

		/// <summary>
		/// Every bundle of this priority or higher is available: one above the highest priority
		/// still pending, or 0 when nothing is. Before Init nothing is known to be available.
		/// </summary>
		public uint availablePriorityLevel
		{
			get
			{
				if (!initialized)
				{
					return uint.MaxValue;
				}
				if (pendingBundles.Count == 0)
				{
					return 0;
				}
				uint highestPending = pendingBundles[0].downloadPriority;
				return highestPending == uint.MaxValue ? uint.MaxValue : highestPending + 1;
			}
		}

		/// <summary>
		/// Needs the bundle service's manifest; runs once.
		/// </summary>
		public void Init()
		{
			if (initialized)
			{
				return;
			}

			if (bundleService.manifest == null || bundleService.manifest.assets == null)
			{
				Logger.Error("BundleUpdaterService: the bundle manifest is not loaded; nothing to download.");
				initialized = true;
				return;
			}

			pendingBundles = bundleService.manifest.assets
				.Where(b => !IsAvailable(b))
				.OrderByDescending(b => b.downloadPriority)
				.ToList();
			initialized = true;

			Logger.Log("BundleUpdaterService: " + pendingBundles.Count + " bundles to download.", GameLoggerLevel.BUNDLES);

			if (pendingBundles.Count > 0)
			{
				StartCoroutine(DownloadCoroutine());
			}
		}

		public void ResumeBackgroundDownloads()
		{
			paused = false;
		}

		/// <summary>
		/// The bundle being downloaded finishes; the next one waits for Resume.
		/// </summary>
		public void PauseBackgroundDownloads()
		{
			paused = true;
		}

		public IEnumerator WaitForPriorityLevelCoroutine(uint downloadPriorityLevelTarget)
		{
			while (availablePriorityLevel > downloadPriorityLevelTarget)
			{
				yield return null;
			}
		}

		/// <summary>
		/// A bundle that fails to download is logged and dropped, so it does not hold back the
		/// levels below it; loading it later tries again.
		/// </summary>
		private IEnumerator DownloadCoroutine()
		{
			downloading = true;

			while (pendingBundles.Count > 0)
			{
				while (paused)
				{
					yield return null;
				}

				RuntimeManifestBundle bundle = pendingBundles[0];
				yield return StartCoroutine(storage.CacheAssetBundle(bundle.guid, bundle.crc));

				if (!storage.IsCached(bundle.guid))
				{
					Logger.Error("BundleUpdaterService: could not download bundle " + bundle);
				}

				pendingBundles.Remove(bundle);
			}

			downloading = false;
			Logger.Log("BundleUpdaterService: all bundles downloaded.", GameLoggerLevel.BUNDLES);
		}

		/// <summary>
		/// Cached from an earlier download, or shipped in StreamingAssets where the storage looks
		/// first.
		/// </summary>
		private bool IsAvailable(RuntimeManifestBundle bundle)
		{
			if (storage.IsCached(bundle.guid))
			{
				return true;
			}
			return File.Exists(string.Format("{0}/{1}.bundle", RuntimeBundleStorage.FullStorageDir, bundle.guid));
		}
	}
}
