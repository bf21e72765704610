/*
 * Holds the UIAtlas component taken from a ui_atlas bundle's main object.
 */
namespace RalveZa
{
    public class UIAtlasBundle
    {
        public UIAtlas atlas;
    }
}
