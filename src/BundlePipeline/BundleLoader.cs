namespace RalveZa.BundlePipeline {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using UnityEngine;

    public abstract class BundleLoader {
        public abstract string assetType { get; }
        public abstract Type loaderType { get; }
        public abstract bool unloadAllOnComplete { get; }

        /// <summary>
        /// Built on the first call and reused afterwards, so loader types in assemblies loaded
        /// after that call are never picked up.
        /// </summary>
        private static List<BundleLoader> CachedBundleLoaders = null;
        public static List<BundleLoader> GetBundleLoaders() {
            if (CachedBundleLoaders == null) {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                var allLoaderTypes = assemblies.SelectMany(assembly => assembly.GetTypes())
                    .Where(t => t.IsSubclassOf(typeof (BundleLoader)) && !t.IsAbstract && !t.IsInterface);

                // Invokes the first public constructor with no arguments, so every concrete loader
                // needs a parameterless first public constructor or this throws.
                CachedBundleLoaders = allLoaderTypes.Select(type => (BundleLoader) type.GetConstructors()[0].Invoke(new object[0])).ToList();
            }

            return CachedBundleLoaders;
        }
    }

    public abstract class BundleLoader<T> : BundleLoader where T : class {
        // IMPORTANT!!
        //  onBundleLoaded must fire before subscribing to it, this way the bundle can be unloaded without loosing data.
        //  This means that the methods are responsible for making their own copies of the data in that bundle
        public abstract void Load(RuntimeManifestBundle bundleInfo, UnityEngine.Object mainAsset, Action<string, T> onBundleLoaded);

        /// <summary>
        /// Reports the payload type T handed to Load's callback.
        /// </summary>
        public override Type loaderType { get { return typeof (T); } }

        public override bool unloadAllOnComplete { get { return false; } }
    }}
