using Facebook.MiniJSON;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Starts the Facebook SDK and then moves to the logged-out state, where login can begin.
	/// </summary>
	public class FacebookInitializingState : State<FacebookAuthBlackboard>
	{
		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			Logger.Log("Enter FacebookInitializingState", GameLoggerLevel.AUTHENTICATION);
			Init();
		}
		
		private void Init()
		{
			// If the SDK was already initialized, no callback arrives, so the handler is called
			// directly.
			if(!data.initialized)
			{
				FB.Init(OnInitialized);
			}
			else
			{
				OnInitialized();
			}
		}
		
		private void OnInitialized()
		{
			Logger.Log("Facebook Initialized", GameLoggerLevel.AUTHENTICATION);
			// Set before the state change so that re-entering this state skips FB.Init.
			data.initialized = true;
			stateMachine.ChangeState<FacebookLoggedOutState>();
		}
	}
}
