/*
 * Trigger action that dispatches the user profile visibility signal with a boolean parameter and
 * completes immediately.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetUserProfileVisibility",
		_name: "Set User Profile Visibility",
		_category: "UI",
		_description: "Set User Profile Visibility",
		_summaryFormat: "Set User Profile Visibility: ({0})")]
	public class SetUserProfileVisibilityTriggerAction : TriggerAction
	{
		[Inject] public SetUserProfileVisibilitySignal setUserProfileVisibilitySignal { get; set; }

		/// <summary>
		/// Read from parameter 0 when Execute runs and passed unchanged to the signal.
		/// </summary>
		[TriggerParam(0, Key = "Visibility state")]
		bool visibilityState { get { return GetParamValue<bool>(0); } }

		public override IEnumerator Execute()
		{
			setUserProfileVisibilitySignal.Dispatch(visibilityState);
			yield break;
		}
	}
}
