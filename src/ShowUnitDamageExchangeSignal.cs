/*
 * Declares a signal carrying the damage preview parameters and two bools, and a parameterless hide
 * signal.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class ShowUnitDamageExchangeSignal : Signal<DamagePreviewPanelSignalParams, bool, bool>
    {

    }
    public class HideUnitDamageExchangeSignal: Signal
	{
	}
}
