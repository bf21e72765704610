/*
 * Declares a signal that hands a list of ItemVO to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class HandleGachaRewardsSignal : Signal<List<ItemVO>>
    {
    }
}
