/*
 * Declares a signal carrying a PlayerStateModel and a GridModel to listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa {
    public class InitializePlayerStateVisionSignal : Signal<PlayerStateModel, GridModel>
    {
    }
}
