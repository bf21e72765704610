using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Closes the current match, as leaving the match does, and goes back to the previous UI view
	/// or to the main view.
	/// </summary>
	[TriggerAction("UnloadCurrentMatch", "Unload current match", "Match", "Unloads the current match.", "Unload the current match. Return to the previous view: ({0}).")]
	public class UnloadCurrentMatchTriggerAction : TriggerAction
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "Return to previous view")]
		private bool returnToPreviousUIView
		{
			get { return GetParamValue<bool>(0); }
		}

		public override IEnumerator Execute()
		{
			currentMatchService.UnloadCurrentMatch(returnToPreviousUIView);
			yield break;
		}
	}
}
