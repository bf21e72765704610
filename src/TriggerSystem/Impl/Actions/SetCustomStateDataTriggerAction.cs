/*
 * Trigger action that writes a string into a player's customStateData field. Both the string and
 * the target player come from trigger parameters.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetCustomStateData",
		_name: "Set custom state of match.",
		_category: "Player",
		_description: "Set custom state data for this match",
		_summaryFormat: "Custom state data to ({0}) for player ({1})")]
	public class SetCustomStateDataTriggerAction : TriggerAction
	{
		[TriggerParam(0, Key = "State")]
		string matchState { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "Player")]
		PlayerStateModel player { get { return GetParamValue<PlayerStateModel>(1); } }

		public override IEnumerator Execute()
		{
			// Assigns directly on the player model given as parameter 1. No signal is dispatched,
			// so nothing is notified of the change from here.
			player.customStateData = matchState;
			yield break;
		}
	}
}
