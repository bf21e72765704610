/*
 * Declares a signal that hands one BattleFlowBlackboard to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa {
    public class StartPlayerTurnSignal : Signal<BattleFlowBlackboard>
    {
    }
}
