/*
 * Declares two signals, each passing one bool to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class ShopPlusButtonEnabledSignal : Signal<bool> { }
    public class UnitDirectoryButtonEnabledSignal : Signal<bool> { }
}
