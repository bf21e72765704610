/*
 * Loads asset bundles by guid through Unity's WWW cache, trying the streaming-assets copy first
 * and then the remote server. LoadAssetBundle adds a callback to a per-guid entry and starts a
 * coroutine only for the first request, so concurrent requests for one guid share one download.
 * LoadBundleCoroutine passes the main asset, or null after a remote failure, to every callback,
 * removes the entry, then unloads the bundle. CacheAssetBundle uses the same entry table to
 * download without delivering an asset.
 */
namespace RalveZa.BundlePipeline {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public interface IRuntimeBundleStorage : IService
    {
        void LoadAssetBundle(string guid, uint crc, bool unloadAllLoadedObjectsOnComplete, Action<UnityEngine.Object> onBundleLoaded);
        IEnumerator CacheAssetBundle(string guid, uint crc);
        bool IsCached(string guid);
    }

    public class RuntimeBundleStorage : MonoBehaviour, IRuntimeBundleStorage
    {
        /// <summary>
        /// The remote URL is built by concatenation with no separator after this base, so the base
        /// must end with one.
        /// </summary>
        public static readonly string BundleBaseUrl = GameProperties.bundleBaseUrl;
        public static readonly string StorageDir = "bundles";
        public static readonly string FullStorageDir = string.Concat(Application.streamingAssetsPath, "/", StorageDir);

		/// <summary>
		/// Shared state for one in-flight guid: every waiting caller, and whether the bundle's
		/// loaded objects are destroyed on unload.
		/// </summary>
		private class BundleLoadData
		{
			public List<Action<UnityEngine.Object>> onLoadCompleteCallbacks = new List<Action<UnityEngine.Object>>();
			public bool unloadAllLoadedObjectsOnComplete = true;
		}

        /// <summary>
        /// Keyed by guid: an entry is added when a load starts and removed once its callbacks
        /// have run.
        /// </summary>
        private Dictionary<string, BundleLoadData> currentLoadData;

        public RuntimeBundleStorage()
        {
            currentLoadData = new Dictionary<string, BundleLoadData>();
        }

        public void LoadAssetBundle(string guid, uint crc, bool unloadAllLoadedObjectsOnComplete, Action<UnityEngine.Object> onBundleLoaded)
        {
			BundleLoadData loadData;
			if (currentLoadData.TryGetValue(guid, out loadData)) {
				// Bundle is already loading, add callback and possibly update unloadAll
				loadData.onLoadCompleteCallbacks.Add(onBundleLoaded);
				// Only a false value is copied, so the flag ends false if any request asked to
				// keep objects; true then false gives false, and false then true stays false.
				if (!unloadAllLoadedObjectsOnComplete) {
					// If either of the loads specified unloadAllLoadedObjects as false, don't unload them
					loadData.unloadAllLoadedObjectsOnComplete = unloadAllLoadedObjectsOnComplete;
				}
			} else {
				loadData = new BundleLoadData();
				loadData.onLoadCompleteCallbacks.Add(onBundleLoaded);
				loadData.unloadAllLoadedObjectsOnComplete = unloadAllLoadedObjectsOnComplete;
				// The entry must exist before the coroutine runs, because the coroutine looks up
				// its callbacks by guid.
				currentLoadData.Add(guid, loadData);

                // First try to load local bundle
                StartCoroutine(LoadBundleCoroutine(true, guid, crc));
			}
        }

        private IEnumerator LoadBundleCoroutine(bool localLoad, string guid, uint crc)
        {
            var url = localLoad ? GetLocalUrl(guid) : GetRemoteUrl(guid);
            // Version 0 is used here and in IsCached, and the manifest crc is passed for checking.
            using (var www = WWW.LoadFromCacheOrDownload(url, 0, crc))
            {
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    // A local failure is not reported to callbacks; the entry stays registered and
                    // the remote attempt takes over.
                    if (localLoad)
                    {
                        // Check if the bundle is available remotely
                        // NOTE: This might not be optimal if we know we should get the bundle remotely
                        StartCoroutine(LoadBundleCoroutine(false, guid, crc));
                        yield break;
                    }
                    else
                    {
                        Logger.Error(string.Format("Failed to load from remote bundle: {0}\nError:{1}", url, www.error));
                        BundleLoadData failedLoadData;
                        if (currentLoadData.TryGetValue(guid, out failedLoadData))
                        {
                            // The entry is removed before the callbacks run, and each callback
                            // receives null; an exception in one is logged so the rest still run.
                            currentLoadData.Remove(guid);
                            foreach (var failedCallback in failedLoadData.onLoadCompleteCallbacks) {
                                try {
                                    failedCallback(null);
                                } catch (Exception e) {
                                    Debug.LogException(e);
                                }
                            }
                        }
                    }
                }
                else
                {
                    var bundle = www.assetBundle;

                    BundleLoadData currentBundleLoadData;
                    if (currentLoadData.TryGetValue(guid, out currentBundleLoadData))
                    {
                        foreach (var bundleLoadCallback in currentBundleLoadData.onLoadCompleteCallbacks) {
							try {
								// Every waiting caller gets the same main asset, and a throwing
								// callback does not stop the others or the unload.
								bundleLoadCallback(bundle.mainAsset);
							} catch (Exception e) {
								Debug.LogException(e);
							}
                        }
                        currentLoadData.Remove(guid);
                        // This runs after the callbacks, so with true the objects just handed out
                        // are destroyed; callers must keep what they need inside the callback.
                        bundle.Unload(currentBundleLoadData.unloadAllLoadedObjectsOnComplete);
                    }
                    else
                    {
                        Logger.Error("BundleLoadData could not be found! This is bad and should never ever happen");
                    }
                }
            }
        }

        private string GetLocalBundlePath(string guid)
        {
            return string.Format("{0}/{1}.bundle", FullStorageDir, guid);
        }

        private string GetLocalUrl(string guid)
        {
            var path = GetLocalBundlePath(guid);
            return path.Contains("://") ? path : "file://" + path;
        }

        private string GetRemoteUrl(string guid)
        {
            return string.Format("{0}{1}/{2}.bundle", BundleBaseUrl, StorageDir, guid);
        }

        public IEnumerator CacheAssetBundle(string guid, uint crc)
        {
            BundleLoadData existingLoadData;
            if (currentLoadData.TryGetValue(guid, out existingLoadData))
            {
                var existingLoadDone = false;
                // The callback ignores its argument, so it fires on success and on remote failure
                // alike; the loop then checks once per frame.
                existingLoadData.onLoadCompleteCallbacks.Add((UnityEngine.Object _) => existingLoadDone = true);
                while (!existingLoadDone)
                {
                    yield return null;
                }
                yield break;
            }

            // A fresh entry has no callbacks and keeps the default true, so the download only
            // fills Unity's cache and its objects are unloaded.
            existingLoadData = new BundleLoadData();
            currentLoadData.Add(guid, existingLoadData);

            // The local copy is skipped here; yielding on the started coroutine waits until it
            // finishes.
            yield return StartCoroutine(LoadBundleCoroutine(false, guid, crc));
        }

        public bool IsCached(string guid)
        {
            if (Caching.IsVersionCached(GetRemoteUrl(guid), 0))
            {
                return true;
            }

            return false;
        }
    }
}
