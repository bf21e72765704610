/*
 * Handles unit_texture bundles: the main asset is cast to Texture2D, wrapped in a
 * UnitTextureBundle and passed to the callback under the bundle's name.
 */
using System;
using UnityEngine;

namespace RalveZa.BundlePipeline
{
    public class UnitTextureBundleLoader : BundleLoader<UnitTextureBundle>
    {
        public override string assetType { get { return "unit_texture"; } }

        public override void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, UnitTextureBundle> onBundleLoaded)
        {
            onBundleLoaded(bundleInfo.name, new UnitTextureBundle {
                texture = (Texture2D) mainAsset
            });
        }
    }
}
