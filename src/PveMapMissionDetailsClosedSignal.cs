/*
 * Declares PvE map signals: one carries a node string, and two carry nothing.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class PveMapNodeSelectedSignal : Signal<string>
    {
    }

    public class PveMapMissionDetailsClosedSignal : Signal
    {
    }

    public class PveMapRefreshNodeStatesSignal : Signal
    {
    }
}
