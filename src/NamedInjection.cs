/*
 * Enumerates four identifiers for the selection controller and the tile views, numbered implicitly
 * from 0.
 */
namespace RalveZa
{
    public enum NamedInjection
    {
        ENTITY_SELECTION_CONTROLLER,
        TILE_HIGHLIGHTS_VIEW,
        AURA_TILE_HIGHLIGHTS_VIEW,
        TILE_SELECTION_VIEW
    }
}
