/*
 * Declares a signal that passes one bool to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class SetPauseButtonVisibilitySignal : Signal<bool>
    {

    }
}
