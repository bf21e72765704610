/*
 * Declares multiple-reward signals that carry an opening item list, single or batched items to
 * add, a title string or a garage button flag.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class MultipleRewardsOpenGachaSignal : Signal<List<ItemVO>>
    {
    }
	
    public class ShowMultipleRewardsAddItemSignal : Signal<ItemVO>
    {
    }
	
    public class ShowMultipleRewardsAddItemsSignal : Signal<List<ItemVO>>
    {
    }
	
    public class SetMultipleRewardsTitleSignal : Signal<string>
    {
    }
	
    public class SetMultipleRewardsGarageButtonEnabled : Signal<bool>
    {
    }
}
