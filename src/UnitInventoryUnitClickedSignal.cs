/*
 * Declares a signal that passes one string to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
	public class UnitInventoryUnitClickedSignal : Signal<string>
	{
	}
}
