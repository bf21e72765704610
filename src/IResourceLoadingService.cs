using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.promise.api;
using strange.extensions.promise.impl;

namespace RalveZa
{
    /// <summary>
    /// Load various resources like audio clips and images from local disk.
    /// </summary>
    public interface IResourceLoadingService<TResourse>
    {
        /// <summary>
        /// Load reads from local storage; LoadFromURL downloads. Both return a promise that
        /// resolves later.
        /// </summary>
        Promise<TResourse> Load(string id);
        Promise<TResourse> LoadFromURL(string id);
    }
}
