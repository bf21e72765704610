/*
 * Declares a signal that passes two ints and a bool.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class UpdateDeployCostViewSignal : Signal<int, int, bool>
    {
        
    }
}
