/*
 * Typed StrangeIoC signal whose listeners receive a UnitModel and a PlayerStateModel.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitKilledUnitSignal : Signal<UnitModel, PlayerStateModel>{}
}
