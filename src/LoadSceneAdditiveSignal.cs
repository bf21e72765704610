/*
 * Typed StrangeIoC signal whose listeners receive one Scene value per dispatch.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
    public class LoadSceneAdditiveSignal : Signal<Scene>{}
}
