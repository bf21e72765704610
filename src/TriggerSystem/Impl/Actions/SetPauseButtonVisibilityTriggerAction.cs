/*
 * Trigger action that dispatches the pause button visibility signal with a boolean parameter and
 * finishes immediately.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "SetPauseButtonVisibilityState",
		_name: "Set pause button visibility state.",
		_category: "UI",
		_description: "Sets the pause button's visibility state.",
		_summaryFormat: "Set the pause button visibility state to ({0}).")]
	public class SetPauseButtonVisibilityTriggerAction : TriggerAction
	{
		[Inject] public SetPauseButtonVisibilitySignal setPauseButtonVisibilitySignal { get; set; }

		/// <summary>
		/// Read from parameter 0 at the moment Execute dispatches and passed unchanged to the
		/// signal.
		/// </summary>
		[TriggerParam(0, Key = "Visibility state")]
		bool state { get { return GetParamValue<bool>(0); }}

		public override IEnumerator Execute () {
			setPauseButtonVisibilitySignal.Dispatch(state);
			yield break;
		}
	}
}
