/*
 * Typed StrangeIoC signal whose listeners receive one InputDetectable per dispatch.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
    public class InputDownSignal : Signal<InputDetectable>{}
}
