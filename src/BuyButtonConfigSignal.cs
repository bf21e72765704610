/*
 * Declares a signal that hands one BuyButtonData instance to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class BuyButtonConfigSignal : Signal<BuyButtonData>
    {

    }

}
