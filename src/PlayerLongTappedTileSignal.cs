/*
 * Declares a signal carrying a TileModel and a bool to listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class PlayerLongTappedTileSignal : Signal<TileModel, bool>
    { }
}
