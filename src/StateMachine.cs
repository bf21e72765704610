/*
 * Implements a string-keyed finite state machine that is itself a state, so machines can nest
 * inside other machines. The AddState overloads create or accept a state, give it an id (a full
 * type name or the supplied string) and pass it to AddBaseState, which wires its OnEnter and
 * OnExit into its callback lists and points it back at this machine. SetInitialState must come
 * before Start; Start then calls ChangeState, which applies each target's fromList guard, runs the
 * old state's exit callbacks and the new state's enter callbacks, and dispatches a completion or
 * denial signal. The generic subclass adds a data payload copied onto each added state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Every AddState overload here requires states implementing IState&lt;TStateDataType&gt;; a
	/// type resolved from a string that does not implement it fails the cast with
	/// InvalidCastException.
	/// </summary>
	public class StateMachine<TStateDataType> : StateMachine, IStateMachine<TStateDataType>, IState<TStateDataType> {

		protected TStateDataType _data;

		public StateMachine ()
			:base()
		{ }
	
		public StateMachine (TStateDataType data)
			:this()
		{
			this.data = data;
		}

		public StateMachine (string id, TStateDataType data)
			:base(id)
		{
			this.data = data;
		}
		
		//==================================================

		public TStateDataType data
		{
			get { return this._data;}
			set { this._data = value;}
		}

		public IState<TStateDataType> AddState(string stateClassOrId, TStateDataType stateData)
		{
			// Type.GetType needs a full name, plus assembly for types outside this one, for
			// example "RalveZa.MyState"; any other string is used as a plain id.
			Type stateType = Type.GetType(stateClassOrId);
			IState<TStateDataType> state;
			
			// if not a class
			if(stateType == null){
				// Unresolved names become a plain State<TStateDataType>; InitState still runs so
				// injection-aware subclasses treat it like created states.
				state = new State<TStateDataType>();
				this.InitState(state);
				state.id = stateClassOrId;
			}else{
				state = (IState<TStateDataType>)CreateState(stateType);
				// The id is the resolved type's full name, not the string passed in, so an
				// assembly-qualified string such as "RalveZa.MyState, Game" is stored as
				// "RalveZa.MyState".
				state.id = stateType.ToString();
			}

			state.data = stateData;
			return (IState<TStateDataType>)AddBaseState(state);
		}

		/// <summary>
		/// Typed overload whose id typeof(TState).ToString() matches the ids used by the generic
		/// ChangeState, GetState and RemoveState.
		/// </summary>
		public TState AddState <TState>(TStateDataType stateData)
			where TState : IState<TStateDataType>
		{
			Type stateType = typeof(TState);
			string stateId = stateType.ToString();
			
			TState state = CreateState<TState>();
			state.id = stateId;
			state.data = stateData;

			return (TState)AddBaseState(state);
		}

		/// <summary>
		/// Keeps a preset id and otherwise falls back to the type's full name; stateData replaces
		/// any data already on the state, even when it is the default value.
		/// </summary>
		public IState<TStateDataType> AddState(IState<TStateDataType> state, TStateDataType stateData)
		{
			Type stateType = state.GetType();
			string stateTypeId = stateType.ToString();
			
			InitState(state);
			state.id = (state.id == null)? stateTypeId : state.id;
			state.data = stateData;
			
			return (IState<TStateDataType>)AddBaseState(state);
		}

		/// <summary>
		/// After the base clears states, callbacks and the running flag, the data is reset to
		/// default(TStateDataType).
		/// </summary>
		public override void Clear ()
		{
			// call statemachine version for clearing lists
			base.Clear();
			
			this._data = default(TStateDataType);
		}
		
	}

	/// <summary>
	/// Non-generic machine; as an IState, it starts from its initial state when a parent machine
	/// enters it and stops when the parent leaves it.
	/// </summary>
	public class StateMachine : IStateMachine{

		/// <summary>
		/// Set only by SetInitialState and read by Start; neither Clear nor Destroy resets it.
		/// </summary>
		protected IState initialState;
		
		protected string _id;
		protected bool _isRunning;
		/// <summary>
		/// Null before the first transition and after Stop or Clear; currentState resolves it
		/// through _states.
		/// </summary>
		protected string _currentStateId;
		/// <summary>
		/// Keyed by state id; registering a state with an id already present replaces the entry.
		/// </summary>
		protected Dictionary<string, IState> _states;
		protected StateTransitionCompleteSignal _stateTransitionCompleteSignal;
		protected StateTransitionDeniedSignal _stateTransitionDeniedSignal;
		protected List<Action<StateTransitionData>> _enterList;
		protected List<Action<StateTransitionData>> _exitList;
		protected List<string> _fromList;
		/// <summary>
		/// The parent machine when this machine is nested as a state, set by the parent's
		/// AddBaseState.
		/// </summary>
		protected IStateMachine _stateMachine;
		
		//==================================================

		public StateMachine ()
		{
			this._states = new Dictionary<string, IState>();
			
			this.stateTransitionCompleteSignal = new StateTransitionCompleteSignal();
			this.stateTransitionDeniedSignal = new StateTransitionDeniedSignal();
			
			this.enterList = new List<Action<StateTransitionData>>();
			this.exitList = new List<Action<StateTransitionData>>();
			this.fromList = new List<string>();
		}
		
		public StateMachine (string id)
			:this()
		{
			this.id = id;
		}

		
		public string id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		public bool isRunning
		{
			get { return this._isRunning;	}
		}

		/// <summary>
		/// Yields null both when no state is current and when the current id is no longer a key,
		/// e.g. after RemoveState on the current state.
		/// </summary>
		public IState currentState
		{
			get { return (this._currentStateId != null && _states.ContainsKey(this._currentStateId))? ((IState)_states[this._currentStateId]) : null; }
		}

		public string currentStateId
		{
			get { return this._currentStateId; }
		}

		/// <summary>
		/// Exposes the live dictionary, so entries added directly skip the callback wiring and
		/// parent link done by AddBaseState.
		/// </summary>
		public Dictionary <string, IState> states
		{
			get { return this._states; }
		}
		
		public StateTransitionCompleteSignal stateTransitionCompleteSignal
		{
			get { return _stateTransitionCompleteSignal; }
			protected set { _stateTransitionCompleteSignal = value;	}
		}
		
		public StateTransitionDeniedSignal stateTransitionDeniedSignal
		{
			get { return _stateTransitionDeniedSignal; }
			protected set { _stateTransitionDeniedSignal = value;	}
		}

		public List<Action<StateTransitionData>> enterList
		{
			get { return this._enterList; }
			protected set { this._enterList = value;	}
		}
		
		public List<Action<StateTransitionData>> exitList
		{
			get { return this._exitList; }
			protected set { this._exitList = value;	}
		}

		public List<string> fromList
		{
			get { return this._fromList; }
			protected set { this._fromList = value;	}
		}

		public IStateMachine stateMachine
		{
			get { return this._stateMachine; }
			set { this._stateMachine = value; }
		}

		/// <summary>
		/// Stops through OnExit first, which logs an error if no state is current, then drops all
		/// states without calling their own Destroy; unlike Clear, it leaves both signal properties
		/// null.
		/// </summary>
		public virtual void Destroy()
		{
			OnExit(null);

			this._states.Clear();
			this.stateTransitionCompleteSignal = null;
			this.stateTransitionDeniedSignal = null;
			
			this._enterList.Clear();
			this._exitList.Clear();
			this._fromList.Clear();
			this._stateMachine = null;
		}

		/// <summary>
		/// True only when this machine's id equals the full type name of TState.
		/// </summary>
		public bool Equals<TState> ()
		where TState : IState
		{
			string stateId = typeof(TState).ToString();
			return this.id == stateId;
		}

		/// <summary>
		/// Add a new state to the state machine with no signals or guards.
		/// </summary>
		/// <param name="stateClassOrId">State class name or identifier.</param>
		public IState AddState(string stateClassOrId)
		{
			// A string such as "idle" does not resolve to a type, so it yields a plain State whose
			// id is "idle".
			Type stateType = Type.GetType(stateClassOrId);
			IState state;
			
			// if not a class
			if(stateType == null){
				state = new State();
				this.InitState(state);
				state.id = stateClassOrId;
			}else{
				state = CreateState(stateType);
				// Typed states are stored under the full type name, so later lookups must use that
				// name rather than the string passed in.
				state.id = stateType.ToString();
			}
			
			return AddBaseState(state);
		}

		public TState AddState <TState>()
			where TState : IState
		{
			Type stateType = typeof(TState);
			string stateId = stateType.ToString();
			TState state = CreateState<TState>();
			state.id = stateId;

			return (TState)AddBaseState(state);
		}

		/// <summary>
		/// Accepts a caller-built state; InitState runs so subclasses can inject it, and a null id
		/// defaults to the type's full name, e.g. a new MyState() gets "RalveZa.MyState".
		/// </summary>
		public IState AddState(IState state)
		{
			Type stateType = state.GetType();
			string stateTypeId = stateType.ToString();
			
			InitState(state);
			state.id = (state.id == null)? stateTypeId : state.id;
		
			return AddBaseState(state);
		}

		/// <summary>
		/// Creates the state. Overridden in InjectedStateMachine to inject the state if there is a binding within the context.
		/// </summary>
		/// <returns>The created state.</returns>
		protected virtual TState CreateState<TState>()
			where TState : IState
		{
			// Activator.CreateInstance needs a public parameterless constructor on TState and
			// throws MissingMethodException otherwise.
			TState state = Activator.CreateInstance<TState>();
			InitState(state);
			return state;
		}
		
		protected virtual IState CreateState(Type stateType)
		{
			IState state = (IState)Activator.CreateInstance(stateType);
			InitState(state);
			return state;
		}

		protected virtual void InitState(IState state)
		{
			// does nothing in super, but needed it for the injected
		}

		/// <summary>
		/// Every AddState overload ends here. A duplicate id is only logged and then overwritten,
		/// and the replaced state is not destroyed. OnEnter and OnExit are appended after callbacks
		/// already in the lists, so earlier callbacks run first; adding the same instance again
		/// appends them a second time, so they then run twice per transition.
		/// </summary>
		protected IState AddBaseState(IState state)
		{
			if(_states.ContainsKey(state.id))
				Log(this + " Overriding existing state " + state.id);

			// hook up enter and exit functions from state
			state = state.AddEnter(state.OnEnter).
						  AddExit(state.OnExit);
			
			// states know their stateMachine, yeah they be nested
			state.stateMachine = this;

			// Returns the value of the assignment, the registered state, so callers can cast it
			// back to their own type.
			return states[state.id] = state;
		}

		/// <summary>
		/// Destroys the state, which runs its OnExit with null data, before removing it; an unknown
		/// id returns false and changes nothing. Removing the current state leaves currentStateId
		/// set while currentState becomes null.
		/// </summary>
		public bool RemoveState(string stateId)
		{
			bool stateExisted = states.ContainsKey(stateId);
			if(stateExisted){
				IState state = states[stateId];
				state.Destroy();
				states.Remove(stateId);
				state = null;
			}
			return stateExisted;
		}
		
		public bool RemoveState<TState>()
			where TState : IState
		{
			Type stateType = typeof(TState);
			string stateId = stateType.ToString();
			return RemoveState(stateId);
		}

		/// <summary>
		/// Sets the initial state that will be entered from the enter call.
		/// </summary>
		/// <param name="stateId">State identifier.</param>
		public void SetInitialState(string stateId)
		{
			// An unknown id only logs an error and keeps any previously set initial state.
			if(!_states.ContainsKey(stateId)){
				LogError("ID does not exist " + stateId);
				return;
			}

			this.initialState = _states[stateId];
		}

		public void SetInitialState<TState>() where TState : IState
		{
			string stateId = typeof(TState).ToString();
			SetInitialState(stateId);
		}

		/// <summary>
		/// Scans all values linearly and matches each state's own id rather than its key; both
		/// agree for states registered through AddBaseState. Returns null when none match.
		/// </summary>
		public IState GetState(string stateId)
		{
			foreach(KeyValuePair<string, IState> kvp in _states){
				
				// compare the ids as strings so that any id, numeric or not, 
				// can be looked up.
				if(kvp.Value.id == stateId){
					return kvp.Value;
				}
			}
			return null;
		}

		public TState GetState<TState>()
			where TState : IState
		{
			string stateId = typeof(TState).ToString();
			// Returns null when nothing is registered under TState's full name.
			return (TState)GetState(stateId);
		}

		/// <summary>
		/// Returns whether the state can be changed to, check first because can be denied
		/// </summary>
		/// <returns><c>true</c>, if change state to was allowed, <c>false</c> otherwise.</returns>
		/// <param name="stateId">State identifier.</param>
		public bool CanChangeStateTo(string stateId)
		{
			// Allowed when the target is not current and either nothing is current, the target's
			// fromList is empty, or that list contains the current id. Example: a target whose
			// fromList is ["A"] is allowed from "A" but not from "B". With a state current, an id
			// missing from _states throws KeyNotFoundException, which is why ChangeState checks
			// existence first.
			return stateId != this._currentStateId && 
					(this._currentStateId == null ||
					this._states[stateId].fromList.Count == 0 ||
					this._states[stateId].fromList.Contains(this._currentStateId));
		}
		
		public bool CanChangeStateTo<TState>()
			where TState : IState
		{
			string stateId = typeof(TState).ToString();
			return CanChangeStateTo(stateId);
		}

		/// <summary>
		/// Changes the state.
		/// </summary>
		/// <param name="toStateId">To state identifier.</param>
		public void ChangeState(string toStateId)
		{
			// Unknown ids and the current id are rejected before the guard, logging only and
			// dispatching no signal.
			if(!_states.ContainsKey(toStateId)){
				LogError("Cannot make transition: State " + toStateId + " is not defined\n" + this);
				return;
			}
			
			if(toStateId.Equals(_currentStateId)){
				LogWarning("Attempt to transition to the current state '" + toStateId + "' failed");
				return;
			}

			StateTransitionData transitionData;
			IState toState = _states[toStateId];
			
			// way to guard state changes
			if(!this.CanChangeStateTo(toStateId)){
				
				// A denied transition dispatches stateTransitionDeniedSignal with from, to and the
				// target's allowed ids; no callbacks run and the current state stays.
				LogError("Transition to " + toStateId + " from " + _currentStateId + " denied\n" + this);
				
				transitionData = new StateTransitionData();
				transitionData.fromState = this.currentState;
				transitionData.toState = toState;
				// Assigns the target's live fromList, so listeners that modify it change the guard
				// itself.
				transitionData.allowedStates = toState.fromList;
				
				stateTransitionDeniedSignal.Dispatch(transitionData);
				return;
			}
			
			// add this parameter
			transitionData = new StateTransitionData();
			transitionData.toState = toState;
			transitionData.fromState = this.currentState;
							
			// Exit callbacks run while the old state is still current, and all of them share one
			// transitionData instance.
			if(currentState != null && currentState.exitList.Count > 0){
				transitionData.currentState = currentState;
				foreach(Action<StateTransitionData> exit in currentState.exitList)
					exit(transitionData);
			}
			
			IState fromState = currentState;
			// The id switches only after every exit callback returns; an exception from one
			// propagates and leaves the old state current.
			_currentStateId = toStateId;

			// A fresh object for enter callbacks, so changes made by exit callbacks to the
			// previous one are not carried over.
			transitionData = new StateTransitionData();
			transitionData.toState = toState;
			transitionData.fromState = fromState;
			// currentState now resolves to toState because the id was just switched.
			if(currentState.enterList.Count > 0){
				transitionData.currentState = currentState;
				foreach(Action<StateTransitionData> enter in currentState.enterList)
					enter(transitionData);
			}
			
			// clear copy data, dont reuse bc reader might be modifying its caught data
			transitionData = new StateTransitionData();
			transitionData.fromState = fromState;
			transitionData.toState = toState;
			
			// Listeners get a third object with only fromState and toState set; currentState keeps
			// its default.
			stateTransitionCompleteSignal.Dispatch(transitionData);
		}

		public void ChangeState<TState>()
			where TState : IState
		{
			string stateId = typeof(TState).ToString();
			ChangeState(stateId);
		}

		/// <summary>
		/// Starts the state machine.
		/// </summary>
		public void Start()
		{
			// Without an initial state nothing runs. Otherwise isRunning is set before the
			// transition, so enter callbacks see the machine running; calling Start again while
			// the initial state is current only logs a warning.
			if(this.initialState == null){
				LogError("Cannot enter, initialState is null");
				return;
			}
			
			this._isRunning = true;
			ChangeState(this.initialState.id);
		}

		/// <summary>
		/// Stops the state machine
		/// </summary>
		public void Stop()
		{
			// Runs the exit half of ChangeState with toState null, skips the fromList guard and
			// enter callbacks, then clears the current id and dispatches completion with toState
			// null.
			if(this.currentState == null){
				LogError("Cannot exit, currentState is null");
				return;
			}
			
			// Cleared before exit callbacks run, so they already see the machine stopped.
			this._isRunning = false;

			// add this parameter
			StateTransitionData transitionData = new StateTransitionData();
			transitionData.toState = null;
			transitionData.fromState = this.currentState;
							
			if(currentState.exitList.Count > 0){
				transitionData.currentState = currentState;
				foreach(Action<StateTransitionData> exit in currentState.exitList)
					exit(transitionData);
			}

			IState fromState = currentState;
			_currentStateId = null;
			
			// copy the data and null it out
			transitionData = new StateTransitionData();
			transitionData.fromState = fromState;
			transitionData.toState = null;
			
			stateTransitionCompleteSignal.Dispatch(transitionData);
		}

		/// <summary>
		/// These let the machine act as a state inside a parent machine, whose AddBaseState appends
		/// this machine's OnEnter and OnExit here.
		/// </summary>
		public IState AddEnter(Action<StateTransitionData> enter)
		{
			this.enterList.Add(enter);
			return this;
		}
		
		public IState AddExit(Action<StateTransitionData> exit)
		{
			this.exitList.Add(exit);
			return this;
		}
		
		public IState AddFrom(string fromId)
		{
			this.fromList.Add(fromId);
			return this;
		}

		public IState AddFrom<TState>()
			where TState : IState
		{
			string fromId = typeof(TState).ToString();
			return AddFrom(fromId);
		}

		/// <summary>
		/// Entering this machine as a nested state starts it, so SetInitialState must have been
		/// called on it first.
		/// </summary>
		public virtual void OnEnter(StateTransitionData transitionData)
		{
			Start();
		}

		/// <summary>
		/// Stop logs an error and returns when nothing is current, which includes Destroy on a
		/// machine never started.
		/// </summary>
		public virtual void OnExit(StateTransitionData transitionData)
		{
			Stop();
		}

		/// <summary>
		/// Shows the full type name, e.g. "[RalveZa.StateMachine: id=main]", or only the bracketed
		/// name when id is null.
		/// </summary>
		public override string ToString ()
		{
			if(this.id == null)
				return "["+ base.ToString() +"]";
			return string.Format ("[" + base.ToString()+ ": id={0}]", this.id);
		}

		/// <summary>
		/// Unlike Destroy, runs no exit callbacks and keeps both signals and the parent link.
		/// initialState still refers to a removed state, so Start afterwards logs that the state is
		/// not defined unless SetInitialState names a newly added state.
		/// </summary>
		public virtual void Clear ()
		{
			this._isRunning = false;
			this._currentStateId = null;
			this._states.Clear();

			this._enterList.Clear();
			this._exitList.Clear();
			this._fromList.Clear();
		}

		#region log

		// all of this is in case you dont want to use the registered TurboLogger
		
		protected virtual void Log (object message)
		{
			// Info messages print only in development builds (Debug.isDebugBuild); errors,
			// warnings and exceptions always print. All of these are virtual so subclasses can
			// route messages elsewhere.
			if(UnityEngine.Debug.isDebugBuild)
				UnityEngine.Debug.Log(message);
		}
		
		protected virtual void Log (object message, UnityEngine.Object context)
		{
			if(UnityEngine.Debug.isDebugBuild)
				UnityEngine.Debug.Log(message, context);
		}
		
		protected virtual void LogError (object message)
		{
			UnityEngine.Debug.LogError(message);
		}
		
		protected virtual void LogError (object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogError(message, context);
		}
		
		protected virtual void LogException (System.Exception exception)
		{
			UnityEngine.Debug.LogException(exception);
		}
		
		protected virtual void LogException (System.Exception exception, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogException(exception, context);
		}
		
		protected virtual void LogWarning (object message)
		{
			UnityEngine.Debug.LogWarning(message);
		}
		
		protected virtual void LogWarning (object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogWarning(message,context);
		}
		#endregion
	}

	/// <summary>
	/// Dispatched after each completed ChangeState and each Stop; denied transitions use
	/// stateTransitionDeniedSignal instead.
	/// </summary>
	public class StateTransitionCompleteSignal : strange.extensions.signal.impl.Signal<StateTransitionData>{}
	
}
