/*
 * Declares tile signals that carry a TileModel, with an extra bool for long taps.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class TileDraggedOntoSignal: Signal<TileModel>
    {
    }
    public class TileLongTappedSignal : Signal<TileModel, bool>
    {
    }
    public class TileSelectedSignal : Signal<TileModel>
    {
    }
}
