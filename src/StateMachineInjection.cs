namespace RalveZa
{
	/// <summary>
	/// Injection names of the state machine framework. Each context binds its own injection binder
	/// as INJECTION_BINDER, so an InjectedStateMachine builds its states from its own context.
	/// </summary>
	public enum StateMachineInjection
	{
		INJECTION_BINDER,
		FACTORY
	}
}
