/*
 * Trigger action that dispatches a boolean to the unit-destroyed celebration signal and ends in
 * the same step. Its registered description ties the flag to showing or hiding the point messages
 * for destroyed units.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetUnitDestroyedPointCelebrationOnOff",
		_name: "Set whether points messages show up",
		_category: "UI",
		_description: "Shows/hides unit destruction point messages",
		_summaryFormat: "Set the visibility of unit destruction point messages: ({0})")]
	public class SetUnitDestroyedCelebrationOnOffTriggerAction : TriggerAction
	{
		[Inject] public SetUnitDestroyedCelebrationOnOffSignal setUnitDestroyedCelebrationOnOffSignal { get; set; }

		/// <summary>
		/// Passed unchanged as the signal's argument.
		/// </summary>
		[TriggerParam(0, Key = "Visibility state")]
		bool visibilityState { get { return GetParamValue<bool>(0); } }

		public override IEnumerator Execute()
		{
			setUnitDestroyedCelebrationOnOffSignal.Dispatch(visibilityState);
			yield break;
		}
	}
}
