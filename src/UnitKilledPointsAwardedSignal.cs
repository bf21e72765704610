/*
 * Declares a signal carrying a PlayerStateModel, a UnitModel and two ints.
 */
using strange.extensions.signal.impl;

namespace RalveZa {
    public class UnitKilledPointsAwardedSignal : Signal<PlayerStateModel, UnitModel, int, int>
    {
    }
}
