/*
 * Declares a signal carrying a MatchModel and a PlayerStateModel to listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class StartCpuTurnSignal : Signal<MatchModel, PlayerStateModel>
	{
	}
}
