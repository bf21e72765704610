/*
 * Declares a signal that hands a list of ItemVO to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class InventoryUpdatedSignal : Signal<List<ItemVO>>
    {

	}
}
