/*
 * Typed StrangeIoC signal whose listeners receive an InputDetectable and a KeyCode.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
    public class InputKeySignal : Signal<InputDetectable, KeyCode>{}
}
