/*
 * Declares signals that show or populate the match stats screen with a MatchModel, plus one that
 * hides it.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class ShowMatchStatsScreenSignal : Signal<MatchModel>
	{
	}
    public class PopulateMatchStatsScreenSignal : Signal<MatchModel>
	{
	}
    public class HideMatchStatsScreenSignal : Signal
	{
	}
}
