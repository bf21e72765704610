/*
 * Signal with no payload, dispatched to tell listeners to refresh achievement UI.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class AchievementRefreshUISignal : Signal
    {
    }
}
