/*
 * Declares a signal whose listeners receive a MatchVO and a MatchCellActionType.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class AccessoryMatchCellButtonSignal : Signal<MatchVO, MatchCellActionType>
    {
        
    }
}
