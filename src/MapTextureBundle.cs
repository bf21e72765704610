/*
 * Texture bundle type produced by the map_texture loader.
 */
namespace RalveZa
{
    public class MapTextureBundle : AbstractTextureBundle {}
}
