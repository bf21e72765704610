using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// A machine of states keyed by id (a state class's full name, or a plain string). It is a
	/// state itself, so machines nest.
	/// </summary>
	public interface IStateMachine : IState
	{
		Dictionary<string, IState> states { get; }
		IState currentState { get; }
		string currentStateId { get; }
		bool isRunning { get; }

		StateTransitionCompleteSignal stateTransitionCompleteSignal { get; }
		StateTransitionDeniedSignal stateTransitionDeniedSignal { get; }

		IState AddState(string stateClassOrId);
		TState AddState<TState>() where TState : IState;
		IState AddState(IState state);

		bool RemoveState(string stateId);
		bool RemoveState<TState>() where TState : IState;

		IState GetState(string stateId);
		TState GetState<TState>() where TState : IState;

		void SetInitialState(string stateId);
		void SetInitialState<TState>() where TState : IState;

		bool CanChangeStateTo(string stateId);
		bool CanChangeStateTo<TState>() where TState : IState;

		void ChangeState(string toStateId);
		void ChangeState<TState>() where TState : IState;

		void Start();
		void Stop();
		void Clear();
	}

	/// <summary>
	/// A machine with a data slot of its own, handed to each state it adds.
	/// </summary>
	public interface IStateMachine<TStateDataType> : IStateMachine
	{
		TStateDataType data { get; set; }

		IState<TStateDataType> AddState(string stateClassOrId, TStateDataType stateData);
		TState AddState<TState>(TStateDataType stateData) where TState : IState<TStateDataType>;
		IState<TStateDataType> AddState(IState<TStateDataType> state, TStateDataType stateData);
	}
}
