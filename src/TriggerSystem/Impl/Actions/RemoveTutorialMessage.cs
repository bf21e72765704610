using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Hides the tutorial message that is showing.
	/// </summary>
	[TriggerAction("RemoveTutorialMessage", "Remove tutorial message", "UI", "Removes the tutorial message.", "Remove the tutorial message.")]
	public class RemoveTutorialMessage : TriggerAction
	{
		[Inject]
		public IUITutorialService uiTutorialService { get; set; }

		public override IEnumerator Execute()
		{
			// The action ends at once, so the trigger moves on without waiting for the message to
			// go.
			uiTutorialService.RemoveTutorialMessage();
			yield break;
		}
	}
}
