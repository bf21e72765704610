/*
 * Declares a signal carrying an IUnitAction and a bool to listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class SetHighlightUnitActionSignal : Signal<IUnitAction, bool>
    {
    }
}
