/*
 * Logging-out state that only calls the base OnEnter on entry.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace RalveZa
{
	public class TurboLoggingOutState : State<TurboAuthBlackboard>
	{
		[Inject]
		public IUserModel userModel { get; set; }

		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
		}
	}
}
