/*
 * Typed StrangeIoC signal whose listeners receive two UnitModels and an int.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitAttackedUnitSignal : Signal<UnitModel, UnitModel, int>{}
}
