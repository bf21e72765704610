using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Puts every tutorial-controlled button in the given state.
	/// </summary>
	[TriggerAction("SetAllButtonsState", "Set all buttons state", "UI", "Sets the state of all buttons.", "Set all buttons to state ({0}).")]
	public class SetAllButtonsState : TriggerAction
	{
		[Inject]
		public IUITutorialService uiTutorialService { get; set; }

		[TriggerParam(0, "State")]
		private string state
		{
			// Parameter index 0 matches the TriggerParam index above and the {0} in the
			// description.
			get { return GetParamValue<string>(0); }
		}

		public override IEnumerator Execute()
		{
			// The state text is passed on unchanged.
			uiTutorialService.SetAllButtonsState(state);
			yield break;
		}
	}
}
