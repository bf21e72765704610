/*
 * Signal with no payload, dispatched when achievement retrieval is done.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class AchievementRetrievalDoneSignal : Signal
    {
    }
}
