/*
 * Declares a signal carrying a UnitModel and a string to listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class ShowArrowOnUnitSignal : Signal<UnitModel, string>
    {

    }
}
