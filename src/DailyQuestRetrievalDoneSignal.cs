/*
 * Signal with no payload, dispatched when daily quest retrieval is done.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class DailyQuestRetrievalDoneSignal : Signal
    {
    }
}
