/*
 * Handles unit_prefab bundles by casting the main asset to a GameObject and reporting it, wrapped
 * in a UnitPrefabBundle, under the bundle's name.
 */
using System;
using UnityEngine;

namespace RalveZa.BundlePipeline
{
    public class UnitModelBundleLoader : BundleLoader<UnitPrefabBundle>
    {
        public override string assetType { get { return "unit_prefab"; } }

        public override void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, UnitPrefabBundle> onBundleLoaded)
        {
            onBundleLoaded(bundleInfo.name, new UnitPrefabBundle {
                prefab = (GameObject) mainAsset
            });
        }
    }
}
