/*
 * Texture bundle type produced by the unit_texture loader.
 */
namespace RalveZa
{
    public class UnitTextureBundle : AbstractTextureBundle {}
}
