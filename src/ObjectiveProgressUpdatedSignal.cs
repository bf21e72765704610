/*
 * Declares a signal that passes a PlayerStateModel, a string and a bool.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class ObjectiveProgressUpdatedSignal : Signal<PlayerStateModel, string, bool>
    {

    }
}
