/*
 * Declares a signal carrying an ItemVO list and a bool to listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class PurchaseCompleteSignal : Signal<List<ItemVO>, bool>
    {
	}
}
