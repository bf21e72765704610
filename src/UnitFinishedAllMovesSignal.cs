/*
 * Typed StrangeIoC signal whose listeners receive a UnitModel and a bool.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitFinishedAllMovesSignal : Signal<UnitModel, bool>{}
}
