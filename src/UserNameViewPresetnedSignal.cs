/*
 * Parameterless signal with an empty explicit constructor, dispatched with no payload.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class UserNameViewPresetnedSignal : Signal
    {
        public UserNameViewPresetnedSignal()
        {
        }
    }
}
