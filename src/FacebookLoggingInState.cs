/*
 * Marks that a login was attempted and requests a Facebook login with the public_profile and
 * user_friends permissions. The callback checks FB.IsLoggedIn rather than the result. When logged
 * in, it stores the access token and moves to the logged-in state; otherwise it moves to the
 * logged-out state.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace RalveZa
{
	public class FacebookLoggingInState : State<FacebookAuthBlackboard>
	{
		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			data.loginAttempted = true;
			Login();
		}

		private void Login()
		{
			FB.Login("public_profile,user_friends", OnLoginResponse);
		}
		
		private void OnLoginResponse(FBResult result)
		{
			if (FB.IsLoggedIn)
			{
				Logger.Log("Facebook Logged In", LoggerLevel.NETWORK);

				data.accessToken = FB.AccessToken;
				stateMachine.ChangeState<FacebookLoggedInState>();
			}
			else
			{
				Logger.Log("Facebook Cancelled", LoggerLevel.NETWORK);
				stateMachine.ChangeState<FacebookLoggedOutState>();
			}
		}
	}
}
