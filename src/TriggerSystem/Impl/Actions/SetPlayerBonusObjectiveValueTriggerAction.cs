/*
 * Trigger action that sets a player's objective bonus points and then announces the new score. The
 * signal identifies the player by their position in the current match's player states.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetPlayerBonusObjectiveScore",
		_name: "Set player bonus score.",
		_category: "Player",
		_description: "Sets player bonus score.",
		_summaryFormat: "Set bonus score for ({0}) to ({1}).")]
	public class SetPlayerBonusObjectiveValueTriggerAction : TriggerAction
	{
		[Inject] public SetObjectiveScoreSignal setObjectiveScoreSignal { get; set; }

		[Inject] public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, Key = "Player")]
		PlayerStateModel player { get { return GetParamValue<PlayerStateModel>(0); } }

		[TriggerParam(1, Key = "Score")]
		int newValue { get { return GetParamValue<int>(1); } }

		public override IEnumerator Execute()
		{
			MatchModel currentMatch = currentMatchService.currentMatch;

			// The player's index in the match's playerStates list is what identifies the player to
			// the signal's listeners.
			int index = currentMatch.state.playerStates.IndexOf(player);

			// Set before the dispatch so the signal carries the new value. For example, a Score of
			// 5 stores 5 and then dispatches 5, with false as the third argument.
			player.objectivesBonusPoints = newValue;

			setObjectiveScoreSignal.Dispatch(index, player.objectivesBonusPoints, false);
			yield break;
		}
	}
}
