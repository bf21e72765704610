/*
 * Declares two signals, each passing one string to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class UITriggerSignal : Signal<string>
    {
        
    }

    public class UITriggerPressedSignal : Signal<string>
    {
        
    }
}
