/*
 * Entered after a successful Facebook login. It copies the access token from the blackboard into
 * the user model, dispatches a login change of true and sends a facebook_login analytics record.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace RalveZa
{
	public class FacebookLoggedInState : State<FacebookAuthBlackboard>
	{
		[Inject]
		public IUserModel userModel { get; set; }
		
		[Inject]
		public FacebookLoginChangeSignal facebookLoginChangeSignal { get; set; }

		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			LoginUser();
		}
		
		private void LoginUser()
		{
			// The token comes from the logging-in state, which stores FB.AccessToken before moving
			// here.
			userModel.facebookAccessToken = data.accessToken;
			facebookLoginChangeSignal.Dispatch(true);

			GenericAnalyticsRecord.CreateAndSend(EGenericAnalyticsRecordType.facebook_login, EAnalyticsRecordFilter.AdjustChartboost, false);
		}
	}
}
