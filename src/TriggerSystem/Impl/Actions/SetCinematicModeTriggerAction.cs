/*
 * Trigger action that dispatches the cinematic-mode signal with a boolean parameter and completes
 * immediately. Any effect comes from that signal's listeners.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetCinematicModeTriggerAction",
		_name: "Set cinematic mode",
		_category: "UI",
		_description: "Set the cinmatice mode state.",
		_summaryFormat: "Set the cinematic mode to ({0}).")]
	public class SetCinematicModeTriggerAction : TriggerAction
	{
		[Inject] public SetCinematicModeSignal setCinematicModeSignal { get; set; }

		/// <summary>
		/// Read through GetParamValue each time it is accessed.
		/// </summary>
		[TriggerParam(0, Key = "Cinematic on?")]
		private bool newState { get { return GetParamValue<bool>(0); } }

		public override IEnumerator Execute()
		{
			setCinematicModeSignal.Dispatch(newState);
			yield break;
		}
	}
}
