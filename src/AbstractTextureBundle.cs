/*
 * Base holder for a texture delivered by a texture bundle loader.
 */
using UnityEngine;

namespace RalveZa
{
    public abstract class AbstractTextureBundle
    {
        public Texture2D texture;
    }
}
