using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Gives the UI element registered under the UI ID the named visual state; ResetVisualState
	/// undoes it. An unknown ID only logs an error.
	/// </summary>
	[TriggerAction("SetVisualState", "Set visual state", "UI", "Sets the visual state of a UI element.", "Set the UI element with ID ({0}) to visual state ({1}).")]
	public class SetVisualState : TriggerAction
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

			uiTutorialService.SetVisualState(go, state);
		}
	}
}
