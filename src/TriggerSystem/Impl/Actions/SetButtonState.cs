using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Puts the button registered under the UI ID in the given state. An unknown ID only logs an
	/// error.
	/// </summary>
	[TriggerAction("SetButtonState", "Set button state", "UI", "Sets the state of a button.", "Set the button with ID ({0}) to state ({1}).")]
	public class SetButtonState : TriggerAction
	{
		[Inject]
		public ITriggerIDService triggerIDService { get; set; }
		[Inject]
		public IUITutorialService uiTutorialService { get; set; }

		[TriggerParam(0, "UI ID")]
		private string uiId
		{
			get { return GetParamValue<string>(0); }
		}

		[TriggerParam(1, "State")]
		private string state
		{
			get { return GetParamValue<string>(1); }
		}

		public override IEnumerator Execute()
		{
			GameObject go = triggerIDService.GetWidgetByID(uiId);
			if (go == null)
			{
				Logger.Error(string.Format("Could not find Widget with ID '{0}'.", uiId));
				yield break;
			}

			uiTutorialService.SetButtonState(go, state);
		}
	}
}
