/*
 * Entered when Facebook is logged out. It deletes the stored access token only when the blackboard
 * asks for it, then dispatches a login change of false.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace RalveZa
{
	public class FacebookLoggedOutState : State<FacebookAuthBlackboard>
	{
		[Inject]
		public IUserModel userModel { get; set; }
		
		[Inject]
		public FacebookLoginChangeSignal facebookLoginChangeSignal { get; set; }
		
		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			LogoutUser();
		}
		
		private void LogoutUser()
		{
			if(data.deleteAccessToken)
			{
				userModel.DeleteFacebookAccessToken();
				// The flag is cleared so that a single request deletes the token only once.
				data.deleteAccessToken = false;
			}
			facebookLoginChangeSignal.Dispatch(false);
		}
	}
}
