/*
 * Handles map_prefab bundles by casting the main asset to a GameObject and passing it, wrapped in
 * a MapPrefabBundle, to the callback under the bundle's name.
 */
using System;
using UnityEngine;

namespace RalveZa.BundlePipeline
{
    public class MapPrefabBundleLoader : BundleLoader<MapPrefabBundle>
    {
        public override string assetType { get { return "map_prefab"; } }

        public override void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, MapPrefabBundle> onBundleLoaded)
        {
            onBundleLoaded(bundleInfo.name, new MapPrefabBundle {
                prefab = (GameObject) mainAsset
            });
        }
    }
}
