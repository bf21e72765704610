/*
 * Handles map_texture bundles: the main asset is cast to Texture2D, wrapped in a MapTextureBundle
 * and handed to the callback under the bundle's name.
 */
using System;
using UnityEngine;

namespace RalveZa.BundlePipeline
{
    public class MapTextureBundleLoader : BundleLoader<MapTextureBundle>
    {
        public override string assetType { get { return "map_texture"; } }

        public override void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, MapTextureBundle> onBundleLoaded)
        {
            onBundleLoaded(bundleInfo.name, new MapTextureBundle {
                texture = (Texture2D) mainAsset
            });
        }
    }
}
