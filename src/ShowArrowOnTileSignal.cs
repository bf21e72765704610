/*
 * Declares a signal carrying a TileModel and a string to listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class ShowArrowOnTileSignal : Signal<TileModel, string>
    {

    }
}
