/*
 * Trigger action that shows a message containing one number through the unit dialogue service. It
 * shows the message only when the player whose turn it is is the local player.
 */
using System.Collections;
using UnityEngine;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "ShowSimpleFormatText",
		_name: "Display simple formatted text",
		_category: "UI",
		_description: "Displays text with a single number param.",
		_summaryFormat: "Displays ({0}) with ({1}).")]
	public class ShowSimpleFormattedTextTriggerAction : TriggerAction
	{
		[Inject] public IUnitDialogueService unitDialogueService { get; set; }

		[Inject] public ICurrentMatchService currentMatchService { get; set; }

		[Inject] public IMatchPlayers matchPlayers { get; set; }

		[TriggerParam(0, Key = "Text")]
		string text { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "Number")]
		int num { get { return GetParamValue<int>(1); } }

		public override IEnumerator Execute()
		{
			MatchModel currentMatch = currentMatchService.currentMatch;
			PlayerStateModel psm = currentMatch.state.currentPlayerState;
			bool currentPlayerIsViewing = matchPlayers.localPlayer == psm;
			// Stops unless the local player is the current player.
			if (!currentPlayerIsViewing){ yield break; }
			// Also stops when the current player's id is "cpu" or "pve".
			if (currentMatch.state.currentPlayerState.id == "cpu" || currentMatch.state.currentPlayerState.id == "pve") { yield break; }
			// string.Format fills {0} with the number, so "Destroy {0} units" with 3 shows
			// "Destroy 3 units". Yielding the started coroutine makes the action wait until the
			// message coroutine ends.
			yield return StartCoroutine(unitDialogueService.ShowMessage(null, string.Format(text, num), Vector2.zero, -1, true, null));
		}           
	}
}
