/*
 * Typed StrangeIoC signal whose listeners receive an InputDetectable and a Vector2.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
    public class InputDragSignal : Signal<InputDetectable, Vector2>{}
}
