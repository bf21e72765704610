/*
 * Signal with no payload, dispatched to refresh daily quest UI.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class DailyQuestRefreshUISignal : Signal { }
}
