/*
 * Typed StrangeIoC signal whose listeners receive one UnitModel per dispatch.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitDestroyedSignal : Signal<UnitModel>{}
}
