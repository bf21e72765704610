/*
 * Typed StrangeIoC signal whose listeners receive an InputDetectable and a string.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
    public class InputTextSignal : Signal<InputDetectable, string>{}
}
