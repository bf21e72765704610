/*
 * Applies a successful Turbo login. It logs the user id, name and photo url, then copies the
 * session token, id, name, photo url, xp and level from the blackboard's response into the user
 * model. It marks the user as logged in and dispatches a balance update with the response's
 * currency balance and false.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class TurboLoggedInState : State<TurboAuthBlackboard>
	{
		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }

		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			
			LoginUser();
		}

		private void LoginUser()
		{
			LoginResponseVO loginResponseVO = data.responseVO;
			Logger.Log("turbo_user_id: " + loginResponseVO.turbo_user_id, GameLoggerLevel.AUTHENTICATION);
			Logger.Log("name: " + loginResponseVO.name, GameLoggerLevel.AUTHENTICATION);
			Logger.Log("photo_url: " + loginResponseVO.photo_url, GameLoggerLevel.AUTHENTICATION);

			Logger.Log("Saving Turbo session token", GameLoggerLevel.AUTHENTICATION);

			// The response must have been stored on the blackboard by the logging-in state before
			// entry.
			userModel.turboSessionToken = loginResponseVO.session_token;
			userModel.id = loginResponseVO.turbo_user_id;
			userModel.username = loginResponseVO.name;
			userModel.photo_url = loginResponseVO.photo_url;
			userModel.loggedIn = true;
			userModel.xp = loginResponseVO.xp;
			userModel.level = loginResponseVO.level;

			updateBalanceSignal.Dispatch(loginResponseVO.currency_balance, false);
		}
	}
}
