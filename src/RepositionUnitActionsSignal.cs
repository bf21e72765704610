/*
 * Declares a signal that hands one Point2 to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class RepositionUnitActionsSignal : Signal<Point2>
    {
    }
}
