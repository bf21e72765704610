/*
 * State for a connected platform user. On entry it only calls the base OnEnter.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace RalveZa
{
	public class PlatformLoggedInState : State<PlatformAuthBlackboard>
	{
		[Inject]
		public IUserModel userModel { get; set; }
		
		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
		}
	}
}
