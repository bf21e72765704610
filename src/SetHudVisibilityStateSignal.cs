/*
 * Declares two signals, each passing one bool to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class SetHudVisibleStateSignal : Signal<bool>
    {
    }

    public class HudEnabledStateChangeSignal : Signal<bool>
    {
        
    }

}
