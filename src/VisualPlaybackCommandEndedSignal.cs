/*
 * Declares playback signals: two carry an IPlayerCommand, one a bool, and one nothing, named for
 * command start, command end and completion.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class ExecuteCommandBeginSignal : Signal<IPlayerCommand>
    {

    }

    public class ExecuteCommandEndSignal : Signal<IPlayerCommand>
    {

    }

    public class VisualPlaybackCommandEndedSignal : Signal<bool>
    {
    }

    public class AllPlaybackCommandsCompleteSignal : Signal
    {
    }
}
