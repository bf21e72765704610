/*
 * Typed StrangeIoC signal whose listeners receive an InputDetectable and a GameObject.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
    public class InputDropSignal : Signal<InputDetectable, GameObject>{}
}
