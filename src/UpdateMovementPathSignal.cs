/*
 * Declares movement signals carrying a TileModelCollection or a Point2, and a parameterless clear
 * signal.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class UpdateMovementPathSignal : Signal<TileModelCollection>
    { }

    public class UpdateMovementConfirmIndicatorSignal : Signal<Point2>
    { }

    public class ClearMovementPathSignal : Signal
    { }
}
