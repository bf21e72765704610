/*
 * Extends the state machine so states can come from the StrangeIoC cross-context injection binder,
 * in a generic form that carries state data and a plain form with the same logic. When the binder
 * holds a binding for the requested state type, its instance is used; otherwise the base class
 * builds the state by reflection. The injectionBinder property must be injected before any state
 * is added, because every creation path dereferences it.
 */
using System;

using UnityEngine;

using strange.extensions.injector.api;

namespace RalveZa
{
	public class InjectedStateMachine<TStateDataType> : StateMachine<TStateDataType> {

		public InjectedStateMachine ()
		{ }
	
		public InjectedStateMachine (string id,TStateDataType data)
		:base(id, data)	{	}
	

		//------------------------------------

		[Inject(StateMachineInjection.INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder {get;set;}
		
		/// <summary>
		/// With a binding, base.InitState is called directly, so the override's Inject step is
		/// skipped for binder-made instances; without one, the base path calls the overriding
		/// InitState and the new state gets injected.
		/// </summary>
		protected override TState CreateState<TState>()
		{
			if(injectionBinder.GetBinding<TState>() == null)
				return base.CreateState<TState>();

			TState state = injectionBinder.GetInstance<TState>();
			base.InitState(state);
			
			return state;
		}
		
		
		protected override IState CreateState(Type stateType)
		{
			if(injectionBinder.GetBinding(stateType) == null)
				return base.CreateState(stateType);
				
			IState state = (IState)injectionBinder.GetInstance(stateType);
			base.InitState(state);

			return state;
		}

		/// <summary>
		/// Also runs for states passed to AddState and for plain states built from unresolved ids,
		/// so those receive injection too before the base hook runs.
		/// </summary>
		protected override void InitState(IState state)
		{
			injectionBinder.injector.Inject(state);

			base.InitState(state);
		}
	}

	/// <summary>
	/// Same creation rules as the generic form, for a machine whose states carry no data.
	/// </summary>
	public class InjectedStateMachine : StateMachine {

		public InjectedStateMachine ()
		{ }
	
		public InjectedStateMachine (string id)
		:base(id)	{ }


		//------------------------------------

		[Inject(StateMachineInjection.INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder {get;set;}
		
		protected override TState CreateState<TState>()
		{
			if(injectionBinder.GetBinding<TState>() == null)
				return base.CreateState<TState>();

			TState state = injectionBinder.GetInstance<TState>();
			base.InitState(state);
			
			return state;
		}
		
		
		protected override IState CreateState(Type stateType)
		{
			if(injectionBinder.GetBinding(stateType) == null)
				return base.CreateState(stateType);
				
			IState state = (IState)injectionBinder.GetInstance(stateType);
			base.InitState(state);

			return state;
		}

		protected override void InitState(IState state)
		{
			injectionBinder.injector.Inject(state);

			base.InitState(state);
		}
	}
}
