/*
 * Implements the same state contract as the plain State class, but as a Unity MonoBehaviour so a
 * state can live on a GameObject. It keeps an id, typed data, lists of enter and exit callbacks,
 * the ids of states it may be entered from, and a link to the owning machine. A machine registers
 * it, appends OnEnter and OnExit to the callback lists, and invokes those lists during
 * transitions; the Add methods return the state so calls can be chained.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace RalveZa
{
	public class MonoBehaviourState<TStateDataType> : MonoBehaviour, IState<TStateDataType>{

		protected string _id;
		protected List<Action<StateTransitionData>> _enterList;
		protected List<Action<StateTransitionData>> _exitList;
		protected List<string> _fromList;
		protected IStateMachine _stateMachine;
		protected TStateDataType _data;


		//==============================================

		public MonoBehaviourState ()
		{
			enterList = new List<Action<StateTransitionData>>();
			exitList = new List<Action<StateTransitionData>>();
			fromList = new List<string>();
		}
		
		public MonoBehaviourState (string id)
			:this()
		{
			this.id = id;
		}

		public MonoBehaviourState (string id, TStateDataType data)
			:this()
		{
			this.id = id;
			this.data = data;
		}

		public TStateDataType data
		{
			get { return this._data;}
			set { this._data = value;}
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
		/// Duplicates are allowed; each added callback runs once per entry, in the order added,
		/// whenever the machine enters this state.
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
			// Ids built from a type use its full name, for example "RalveZa.MyState", matching the
			// ids the state machine gives typed states.
			string fromId = typeof(TState).ToString();
			return AddFrom(fromId);
		}

		public virtual void OnEnter(StateTransitionData transitionData)
		{

		}

		public virtual void OnExit(StateTransitionData transitionData)
		{

		}

		/// <summary>
		/// Empty virtual hook; because of its name, Unity calls it every frame while the component
		/// is active and enabled, so subclasses can override it for per-frame work.
		/// </summary>
		public virtual void Update ()
		{

		}

		/// <summary>
		/// Runs OnExit with null transition data, so overrides of OnExit must accept null, then
		/// empties every list and detaches from the machine.
		/// </summary>
		public virtual void Destroy()
		{
			OnExit(null);

			this._enterList.Clear();
			this._exitList.Clear();
			this._fromList.Clear();
			this._stateMachine = null;
		}

		public override string ToString ()
		{
			return string.Format ("[State: id={0}]", this.id);
		}

		/// <summary>
		/// True only when id equals the full type name of TState, e.g. "RalveZa.MyState"; a state
		/// registered under a custom id never matches.
		/// </summary>
		public bool Equals<TState> ()
			where TState : IState
		{
			string stateId = typeof(TState).ToString();
			return this.id == stateId;
		}
	}
}
