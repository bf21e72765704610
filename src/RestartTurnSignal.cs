/*
 * Parameterless StrangeIoC signal; Dispatch() calls its listeners with no arguments.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
    public class RestartTurnSignal : Signal { }
}
