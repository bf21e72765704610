/*
 * Declares two signals, one carrying a day label visibility flag and one an integer day value.
 */
using strange.extensions.signal.impl;

namespace RalveZa {
    public class SetDayLabelVisibilitySignal : Signal<bool>
    {
    }
    public class SetDaySignal : Signal<int>
    {
    }
}
