using System;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// A state of a StateMachine: the machine runs enterList on entry and exitList on exit, and
	/// fromList names the states it may be entered from (empty: from any).
	/// </summary>
	public interface IState
	{
		string id { get; set; }

		IStateMachine stateMachine { get; set; }

		List<Action<StateTransitionData>> enterList { get; }
		List<Action<StateTransitionData>> exitList { get; }
		List<string> fromList { get; }

		IState AddEnter(Action<StateTransitionData> enter);
		IState AddExit(Action<StateTransitionData> exit);
		IState AddFrom(string fromId);
		IState AddFrom<TState>() where TState : IState;

		bool Equals<TState>() where TState : IState;

		void OnEnter(StateTransitionData transitionData);
		void OnExit(StateTransitionData transitionData);

		void Destroy();
	}

	/// <summary>
	/// A state that carries data of its own type, usually the blackboard of its machine.
	/// </summary>
	public interface IState<TStateDataType> : IState
	{
		TStateDataType data { get; set; }
	}
}
