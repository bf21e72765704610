/*
 * Declares gacha reward UI signals that carry a single ItemVO, an integer soft or hard currency
 * amount, a title string, a string and long pair, or nothing at all.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class ShowGachaRewardSignal : Signal<ItemVO>
    {
    }
	
	public class ShowGachaRewardAddItemSignal : Signal<ItemVO>
    {

    }
	
	public class ShowGachaRewardAddSoftCurrencySignal : Signal<int>
    {
    }
	
	public class ShowGachaRewardAddHardCurrencySignal : Signal<int>
    {
    }
	
	public class SetGachaRewardTitleSignal : Signal<string>
    {
    }
	
    public class OnGachaRewardsSignal : Signal { }

    public class ShowMatchesSignal : Signal { }

    public class ShowRewardScreenSignal : Signal<string, long> { }
}
