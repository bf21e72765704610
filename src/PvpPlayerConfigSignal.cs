/*
 * Declares a signal that hands one MatchVO to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class PvpPlayerConfigSignal : Signal<MatchVO>
	{
    }
}
