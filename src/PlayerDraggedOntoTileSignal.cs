/*
 * Declares a signal that hands one TileModel to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class PlayerDraggedOntoTileSignal : Signal<TileModel>
    {
    }
}
