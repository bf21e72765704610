/*
 * Clears the logged-in user. It deletes the stored session token only when the blackboard flag
 * asks for it, then clears that flag. It nulls the id, name and photo url, sets xp and level to 0,
 * marks the user as logged out and dispatches an empty balance list.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class TurboLoggedOutState : State<TurboAuthBlackboard>
	{
		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }

		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			LogoutUser();
		}

		private void LogoutUser()
		{
			if (data.deleteSessionToken)
			{
				userModel.DeleteTurboSessionToken();
				// A failed normal login sets this flag, so clearing it limits deletion to once per
				// failure.
				data.deleteSessionToken = false;
			}
			userModel.id = null;
			userModel.username = null;
			userModel.photo_url = null;
			userModel.loggedIn = false;
			userModel.xp = 0;
			userModel.level = 0;

			updateBalanceSignal.Dispatch(new List<ItemVO>(), false);
		}
	}
}
