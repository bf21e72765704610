/*
 * Declares signals that carry a UnitModel or LootModel for unit info, plus a parameterless hide
 * signal.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class ShowUnitInfoSignal: Signal<UnitModel>
	{
	}
    public class ShowUnitMoreInfoSignal : Signal<UnitModel>
	{
	}
    public class ShowUnitInfoLootSignal : Signal<LootModel>
	{
	}

    public class HideUnitInfoSignal : Signal
	{
	}
}
