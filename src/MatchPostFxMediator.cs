/*
 * Mediator for the match post-effects view. It only receives the injected view.
 */
using UnityEngine;
namespace RalveZa
{
	public class MatchPostFxMediator : ListenerMediator
	{
		[Inject]
		public MatchPostFxView view { get; set; }
	}
}
