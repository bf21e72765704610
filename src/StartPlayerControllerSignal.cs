/*
 * Declares a parameterless signal that passes no data to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class StartPlayerControllerSignal : Signal
    {
    }
}
