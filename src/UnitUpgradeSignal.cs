/*
 * Declares upgrade signals carrying a ComponentedUnitVO, with an extra bool on one.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitUpgradeRequestedSignal : Signal<ComponentedUnitVO>
    {
	}

	public class UnitUpgradedSignal : Signal<ComponentedUnitVO, bool>
    {
	}
}
