/*
 * Handles ui_atlas bundles: the main asset is cast to a GameObject, and its UIAtlas component is
 * wrapped in a UIAtlasBundle and reported under the bundle's name.
 */
using System;
using UnityEngine;

namespace RalveZa.BundlePipeline
{
    public class UIAtlasBundleLoader : BundleLoader<UIAtlasBundle>
    {
        public override string assetType { get { return "ui_atlas"; } }

        public override void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, UIAtlasBundle> onBundleLoaded)
        {
            onBundleLoaded(bundleInfo.name, new UIAtlasBundle {
                atlas = ((GameObject) mainAsset).GetComponent<UIAtlas>()
            });
        }
    }
}
