using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// What a transition hands its callbacks and signals: the state left, the state entered, the
	/// state whose callbacks run, and on a denied transition the ids it may be entered from.
	/// </summary>
	public class StateTransitionData
	{
		public IState fromState { get; set; }
		public IState toState { get; set; }
		public IState currentState { get; set; }
		public List<string> allowedStates { get; set; }
	}
}
