/*
 * Typed StrangeIoC signal whose listeners receive a UnitModel, then a BuildingModel.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class BuildingCapturedSignal : Signal<UnitModel, BuildingModel>{}
}
