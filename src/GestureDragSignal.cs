/*
 * StrangeIoC signal dispatched with a GestureDetectable and a Gesture argument.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa {
	public class GestureDragSignal : Signal<GestureDetectable, Gesture> { }
}
