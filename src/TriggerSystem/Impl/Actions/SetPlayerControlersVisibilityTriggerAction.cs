/*
 * Trigger action that dispatches the player controls visibility signal with a boolean parameter
 * and completes on its first step.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetPlayerControlsVisibility",
		_name: "Set player controls visibility",
		_category:"UI",
		_description: "Sets the visibility of player controls.",
		_summaryFormat:"Set player controls visibility state to: ({0}).")]
	public class SetPlayerControlersVisibilityTriggerAction : TriggerAction
	{
		[Inject] public SetPlayerControlsVisibilitySignal setPlayerControlsVisibilitySignal { get; set; }

		/// <summary>
		/// Parameter 0, keyed "State", is the only argument passed to the signal.
		/// </summary>
		[TriggerParam(0, Key = "State")]
		bool newState { get { return GetParamValue<bool>(0); } }

		public override IEnumerator Execute () {
			setPlayerControlsVisibilitySignal.Dispatch(newState);
			yield break;
		}
	}
}
