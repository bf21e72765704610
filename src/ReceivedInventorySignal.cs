using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace RalveZa
{
    /// <summary>
    /// Carries the full list of inventory items received.
    /// </summary>
    public class ReceivedInventorySignal : Signal<List<ItemVO>>
    {
    }
}
