/*
 * Loader for the generic_texture asset type: it casts the bundle's main asset to a Texture2D,
 * wraps it in a GenericTextureBundle and reports it under the bundle's name.
 */
using System;
using UnityEngine;

namespace RalveZa.BundlePipeline
{
    public class GenericTextureBundleLoader : BundleLoader<GenericTextureBundle>
    {
        public override string assetType { get { return "generic_texture"; } }

        public override void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, GenericTextureBundle> onBundleLoaded)
        {
            onBundleLoaded(bundleInfo.name, new GenericTextureBundle {
                texture = (Texture2D) mainAsset
            });
        }
    }
}
