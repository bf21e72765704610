/*
 * Loads a bundle manifest at startup and serves named asset bundles through per-type loaders. Init
 * starts a coroutine that indexes every loader and fetches the manifest from the configured URL,
 * falling back to a packaged resource when the URL is unset or the download fails. It then builds
 * a lookup from asset type and bundle name to manifest entry before raising the ready signal and
 * callback. LoadBundle and FindAllBundleNamesOfType depend on both tables, so they need Init to
 * have finished. ReloadManifest rebuilds only the manifest table and then signals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class BundleService : MonoBehaviour, IBundleService
    {
        [Inject]
        public RalveZa.BundlePipeline.IRuntimeBundleStorage storage { get; set; }
        [Inject]
        public BundleServiceReadySignal bundleServiceReadySignal { get; set; }
        [Inject]
        public BundleManifestReloadedSignal bundleManifestReloadedSignal { get; set; }
        [Inject]
        public SendAppLoadAnalyticsSignal sendAppLoadAnalyticsSignal { get; set; }

        /// <summary>
        /// Set to true only after the manifest is loaded and indexed; Init resets it to false.
        /// </summary>
        public bool isReady { get; private set; }
        public RalveZa.BundlePipeline.RuntimeManifest manifest { get; private set; }

        /// <summary>
        /// LoadBundle looks loaders up here by typeof(T) and then casts the result to
        /// BundleLoader&lt;T&gt;.
        /// </summary>
        private Dictionary<Type, RalveZa.BundlePipeline.BundleLoader> bundleLoaders;

        /// <summary>
        /// Maps asset type, then bundle name, to a manifest entry; rebuilt from scratch on every
        /// manifest load.
        /// </summary>
        private Dictionary<string, Dictionary<string, RalveZa.BundlePipeline.RuntimeManifestBundle>> bundleLookupTable;

        private Action onLoadCompleteCallback;


        public void Init(Action onInitCompleteCallback)
        {
            Logger.Log("BundleService Init", GameLoggerLevel.BUNDLES);
            isReady = false;
            // Stored for InitCoroutine to invoke once loading finishes; a null callback is
            // allowed.
            onLoadCompleteCallback = onInitCompleteCallback;
            StartCoroutine(InitCoroutine());
        }

        IEnumerator InitCoroutine()
        {
            // ToDictionary throws if two loaders share a loaderType.
            bundleLoaders = RalveZa.BundlePipeline.BundleLoader.GetBundleLoaders().ToDictionary(l => l.loaderType, l => l);
            // The ready flag, signal and callback all wait until the manifest has been fetched and
            // indexed.
            yield return StartCoroutine(LoadBundleManifest());
            isReady = true;
            bundleServiceReadySignal.Dispatch();
            if (onLoadCompleteCallback != null)
            {
                onLoadCompleteCallback();
            }
        }

        IEnumerator LoadBundleManifest()
        {
            sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.BUNDLES_MANIFEST_INIT);
            // Both the download and the resource fallback set manifest before the table is built
            // from it.
            yield return StartCoroutine(LoadManifestFromLatestOnS3());

            bundleLookupTable = new Dictionary<string, Dictionary<string, RalveZa.BundlePipeline.RuntimeManifestBundle>>();
            foreach (RalveZa.BundlePipeline.RuntimeManifestBundle bundle in manifest.assets)
            {
                Dictionary<string, RalveZa.BundlePipeline.RuntimeManifestBundle> assetNameToBundle;
                if (!bundleLookupTable.TryGetValue(bundle.assetType, out assetNameToBundle))
                {
                    assetNameToBundle = new Dictionary<string, RalveZa.BundlePipeline.RuntimeManifestBundle>();
                    bundleLookupTable.Add(bundle.assetType, assetNameToBundle);
                }
                // Add throws if the manifest lists the same name twice under one asset type.
                assetNameToBundle.Add(bundle.name, bundle);
            }
        }

        IEnumerator LoadManifestFromLatestOnS3()
        {

            // An unset URL goes straight to the resource fallback without a network request.
            if (string.IsNullOrEmpty(GameProperties.bundleManifestUrl)) {
                Logger.Error("BundlePipeline: GameProperties.bundleManifestUrl not set! Loading from resources instead...");
                LoadBundleManifestFromResources();
                yield break;
            }

            Logger.Log("BundlePipeline: loading latest manifest from: " + GameProperties.bundleManifestUrl, GameLoggerLevel.BUNDLES);

            using (WWW www = new WWW(GameProperties.bundleManifestUrl)) {
                // Suspends the coroutine until the request completes.
                yield return www;

                // Any request error also falls back to the packaged manifest.
                if (!string.IsNullOrEmpty(www.error)) {
                    Logger.Error("BundlePipeline: failed to load latest bundle manifest from s3. (" + GameProperties.bundleManifestUrl + ")");
                    LoadBundleManifestFromResources();
                    yield break;
                }


                string manifestJsonData = System.Text.Encoding.UTF8.GetString(www.bytes);
                manifest = JsonConvert.DeserializeObject<RalveZa.BundlePipeline.RuntimeManifest>(manifestJsonData);
                sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.BUNDLES_MANIFEST_COMPLETE);
            }
        }

        // Only try this as a last-ditch effort if S3 fetch fails
        void LoadBundleManifestFromResources()
        {
            // Resources.Load takes a path without an extension, so everything from the last dot on
            // is cut off; for example, 'manifests/latest.json' becomes 'manifests/latest'.
            string withoutExtension = GameProperties.bundleManifestResourcePath.Substring(0,
                GameProperties.bundleManifestResourcePath.LastIndexOf('.'));
            var latestManifestText = Resources.Load(withoutExtension) as TextAsset;
            var latestData = JsonConvert.DeserializeObject<RalveZa.BundlePipeline.LatestManifestDataVO>(latestManifestText.text);

            // The packaged data lists runtime manifests by quality, and the entry at the returned
            // index is loaded.
            int platformQualityIndex = GetIdealQualityForCurrentPlatform();
            var runtimeManifestPath = latestData.runtimeQualities[platformQualityIndex];
            var runtimeManifestText = Resources.Load(runtimeManifestPath) as TextAsset;
            manifest = JsonConvert.DeserializeObject<RalveZa.BundlePipeline.RuntimeManifest>(runtimeManifestText.text);
            sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.BUNDLES_MANIFEST_COMPLETE);
        }

        int GetIdealQualityForCurrentPlatform()
        {
            // Always selects the first quality entry.
            return 0;
        }

        public void ReloadManifest()
        {
            // Unlike Init, this leaves isReady and the loader table untouched; only manifest and
            // the lookup table are replaced before the reloaded signal fires.
            StartCoroutine(ReloadManifestCoroutine());
        }

        IEnumerator ReloadManifestCoroutine()
        {
            yield return StartCoroutine(LoadBundleManifest());
            bundleManifestReloadedSignal.Dispatch();
        }

        public void LoadBundle<T>(string name, Action<string, T> onBundleLoaded) where T : class
        {
            this.LoadBundle(name, onBundleLoaded, null);
        }

        /// <summary>
        /// Resolves the loader for T, then T's asset type in the manifest, then the name within
        /// that type. On any miss it logs, calls onLoadFailed if given, and returns. On success,
        /// storage loads the bundle by guid and crc, and the type's loader turns the main asset
        /// into T before calling onBundleLoaded.
        /// </summary>
        public void LoadBundle<T>(string name, Action<string, T> onBundleLoaded, Action<string> onLoadFailed) where T : class
        {
            RalveZa.BundlePipeline.RuntimeManifestBundle bundle;
            RalveZa.BundlePipeline.BundleLoader loader;
            if (!bundleLoaders.TryGetValue(typeof(T), out loader))
            {
                Logger.Error("Could not find bundle loader for type " + typeof(T));
                if (onLoadFailed != null)
                {
                    onLoadFailed(name);
                }

                return;
            }
            var specialLoader = (RalveZa.BundlePipeline.BundleLoader<T>)loader;

            Dictionary<string, RalveZa.BundlePipeline.RuntimeManifestBundle> assetNameToBundle;
            if (!bundleLookupTable.TryGetValue(specialLoader.assetType, out assetNameToBundle))
            {
                Logger.Error("Could not find any bundles of type '" + specialLoader.assetType + "' in manifest");
                if (onLoadFailed != null)
                {
                    onLoadFailed(name);
                }

                return;
            }

            if (!assetNameToBundle.TryGetValue(name, out bundle))
            {
                Logger.Error("Failed to load bundle of type '" + specialLoader.assetType + "' with name '" + name + "' (bundle not found in manifest)");

                if (onLoadFailed != null)
                {
                    onLoadFailed(name);
                }

                return;
            }

            // The loader's unloadAllOnComplete flag is passed through to storage.
            storage.LoadAssetBundle(bundle.guid, bundle.crc, specialLoader.unloadAllOnComplete, (mainAsset) =>
            {
                specialLoader.Load(bundle, mainAsset, onBundleLoaded);
            });
        }

        /// <summary>
        /// Lists the names of every manifest bundle of T's asset type, or returns null when no
        /// loader handles T or the manifest has none of that type.
        /// </summary>
        public string[] FindAllBundleNamesOfType<T>() where T : class
        {
            RalveZa.BundlePipeline.BundleLoader loader;
            if (!bundleLoaders.TryGetValue(typeof(T), out loader))
            {
                Logger.Error("Could not find bundle loader for type " + typeof(T));
            
                return null;
            }

            var specialLoader = (RalveZa.BundlePipeline.BundleLoader<T>)loader;

            Dictionary<string, RalveZa.BundlePipeline.RuntimeManifestBundle> assetNameToBundle;
            if (!bundleLookupTable.TryGetValue(specialLoader.assetType, out assetNameToBundle))
            {
                Logger.Error("Could not find any bundles of type '" + specialLoader.assetType + "' in manifest");
                return null;
            }

            return assetNameToBundle.Keys.ToArray();
        }
    }

    /// <summary>
    /// Dispatched once InitCoroutine finishes loading and indexing the manifest.
    /// </summary>
    public class BundleServiceReadySignal : Signal
    {

    }
}
