/*
 * Declares a signal that passes one string to each of its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa {
    public class CreateUserNameNameEnteredSignal : Signal<string>
    {
    }
}
