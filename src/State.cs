/*
 * Defines the basic state used by StateMachine: an id, lists of enter and exit callbacks, the ids
 * of states it may be entered from, and a link to the owning machine, with a generic subclass that
 * also carries typed data. A machine registers a state, appends its OnEnter and OnExit to the
 * callback lists, then invokes those lists during transitions. The Add methods return the state
 * itself so registrations can be chained.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Adds a data slot on top of State; the constructors taking only data leave id null, so
	/// AddState later assigns the full type name as the id.
	/// </summary>
	public class State<TStateDataType> : State, IState<TStateDataType>{

		protected TStateDataType _data;
		
		//==============================================

		public State ()
			:base()
		{
		}

		/// <summary>
		/// Chains to this() rather than base(id), so the id stays null here.
		/// </summary>
		public State (TStateDataType data)
			:this()
		{
			this.data = data;
		}
		
		public State (string id, TStateDataType data)
			:base(id)
		{
			this.data = data;
		}

		public TStateDataType data
		{
			get { return this._data;}
			set { this._data = value;}
		}
	}

	public class State : IState{

		protected string _id;
		protected List<Action<StateTransitionData>> _enterList;
		protected List<Action<StateTransitionData>> _exitList;
		protected List<string> _fromList;
		protected IStateMachine _stateMachine;


		//==============================================

		public State ()
		{
			enterList = new List<Action<StateTransitionData>>();
			exitList = new List<Action<StateTransitionData>>();
			fromList = new List<string>();
		}
		
		public State (string id)
			:this()
		{
			this.id = id;
		}

		public string id
		{
			get { return this._id; }
			set { this._id = value; }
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

		/// <summary>
		/// Ids of states this one may be entered from; an empty list means any state may lead here,
		/// as checked by CanChangeStateTo.
		/// </summary>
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
		/// Calls OnExit with null transition data, so overrides must accept null, then empties all
		/// lists and detaches from the machine.
		/// </summary>
		public virtual void Destroy()
		{
			OnExit(null);

			this._enterList.Clear();
			this._exitList.Clear();
			this._fromList.Clear();
			this._stateMachine = null;
		}

		/// <summary>
		/// True only when id is exactly the full type name of TState, e.g. "RalveZa.MyState";
		/// states added under a custom string id never match.
		/// </summary>
		public bool Equals<TState> ()
			where TState : IState
		{
			string stateId = typeof(TState).ToString();
			return this.id == stateId;
		}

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
			// Full type name, for example "RalveZa.MyState", so it matches ids assigned by
			// AddState<TState>.
			string fromId = typeof(TState).ToString();
			return AddFrom(fromId);
		}

		/// <summary>
		/// Empty hook meant for overriding; AddBaseState appends it to enterList after any
		/// callbacks already added, so those run first.
		/// </summary>
		public virtual void OnEnter(StateTransitionData transitionData)
		{

		}

		public virtual void OnExit(StateTransitionData transitionData)
		{

		}

		public override string ToString ()
		{
			// Untitled states print only the type name, for example "[RalveZa.State]".
			if(this.id == null)
				return "["+ base.ToString() +"]";
			return string.Format ("[" + base.ToString()+ ": id={0}]", this.id);
		}
	}
}
