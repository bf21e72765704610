/*
 * Declares signals that carry a UnitActionCollection or a UnitModel.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class ShowUnitActionsSignal: Signal<UnitActionCollection>
	{
	}
    public class ShowAllUnitActionsSignal: Signal<UnitModel>
	{
	}
}
