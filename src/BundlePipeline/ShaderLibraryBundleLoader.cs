/*
 * Handles shader_library bundles, whose main asset is passed on directly as a ShaderLibraryBundle;
 * if it is some other type, the callback receives null.
 */
using System;
using UnityEngine;

namespace RalveZa.BundlePipeline
{
    public class ShaderLibraryBundleLoader : BundleLoader<ShaderLibraryBundle>
    {
        public override string assetType { get { return "shader_library"; } }

        public override void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, ShaderLibraryBundle> onBundleLoaded)
        {
            onBundleLoaded(bundleInfo.name, mainAsset as ShaderLibraryBundle);
        }
    }
}
