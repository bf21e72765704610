/*
 * Typed StrangeIoC signal whose listeners receive a single BuildingModel per dispatch.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class BuildingDestroyedSignal : Signal<BuildingModel>{}
}
