/*
 * Declares a signal that hands one IUnitAction to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class UnitActionSelectedSignal : Signal<IUnitAction>
    {
    }
}
