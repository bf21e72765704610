using System;
using RalveZa.BundlePipeline;

namespace RalveZa
{
	/// <summary>
	/// Bundle services allow mapping bundles to their file paths, downloading bundles, and loading them into the game.
	/// </summary>
	public interface IBundleService
	{
		/// <summary>
		/// Check isReady before loading, because the manifest is only parsed after Init completes.
		/// </summary>
		bool isReady { get; }
		/// <summary>
		/// The lookup that Init and ReloadManifest build, mapping bundles to their paths.
		/// </summary>
		RuntimeManifest manifest { get; }

		/// <summary>
		/// Should be run at app start. Checks for a manifest and a base bundle and downloads them if missing, then parses the manifest into a useable lookup
		/// </summary>
		/// <param name="completeCallback"></param>
		void Init(Action completeCallback);
		
		/// <summary>
		/// Re-reads the runtime manifest. Run after refreshing the manifest.
		/// </summary>
		void ReloadManifest();

		/// <summary>Load a bundle and an asset from the bundle by type and bundle name. Mod base dir and platform are automatically appended.</summary>
		void LoadBundle<T>(string name, Action<string, T> onBundleLoaded) where T : class;
		
		/// <summary>Load a bundle and an asset from the bundle by type and bundle name, with default handling for asset not found. Mod base dir and platform are automatically appended.</summary>
		void LoadBundle<T>(string name, Action<string, T> onBundleLoaded, Action<string> onLoadFailed) where T : class;

		/// <summary>
		/// Find the names of all bundles that can load an asset of the specified type.
		/// </summary>
		string[] FindAllBundleNamesOfType<T>() where T : class;
	}
}
