/*
 * Texture bundle type produced by the generic_texture loader.
 */
namespace RalveZa
{
    public class GenericTextureBundle : AbstractTextureBundle {}
}
