/*
 * Declares storage for asset bundles, each identified by a guid and checked against a CRC value.
 * It can load a bundle, cache it ahead of time, or report whether it is already cached.
 */
using System;
using BestHTTP;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace RalveZa.BundlePipeline
{
    public interface IRuntimeBundleStorage
    {
        void LoadAssetBundle(string guid, uint crc, bool unloadAllLoadedObjectsOnComplete, Action<Object> onBundleLoaded);
        /// <summary>
        /// Returns an IEnumerator, so callers run it as a Unity coroutine rather than waiting on a
        /// return value.
        /// </summary>
        System.Collections.IEnumerator CacheAssetBundle(string guid, uint crc);
        bool IsCached(string guid);
    }
}
