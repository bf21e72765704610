namespace RalveZa
{
	/// <summary>
	/// Dispatched when a state change is refused because the target's fromList does not hold the
	/// current state.
	/// </summary>
	public class StateTransitionDeniedSignal : strange.extensions.signal.impl.Signal<StateTransitionData> { }
}
