/*
 * Declares user profile currency signals: one carries a CurrencyUpdateFilter, and two carry
 * nothing.
 */
using strange.extensions.signal.impl;

namespace RalveZa {
    public class SetUserProfileCurrencyFilteringSignal : Signal<CurrencyUpdateFilter>
    {
    }
    public class SetUserProfileCurrencyToCurrentValue : Signal
    {
    }
    public class UserProfileCurrencyWasUpdatedSignal : Signal
    {
    }
}
