/*
 * Declares a signal that hands one PlayerStateModel to its listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class PlayerTurnEndedSignal : Signal<PlayerStateModel>
	{
	}
}
