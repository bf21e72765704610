/*
 * A state that logs on entering and exiting; on exit it also logs the binder injected under the
 * FACTORY name.
 */
using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class StopTestState : State
	{
    	[Inject(StateMachineInjection.FACTORY)]
		public strange.extensions.injector.api.ICrossContextInjectionBinder injectionBinder { get; set; }

		override public void OnEnter(StateTransitionData data)
		{
			Debug.Log("Stop Enter");
			
		}

		override public void OnExit(StateTransitionData data)
		{
			Debug.Log("Stop Exit");
			Debug.Log("injectionBinder: " + injectionBinder);
		}
	}
}
