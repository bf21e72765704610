using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Undoes what SetVisualState applied to the UI element registered under the UI ID. An unknown
	/// ID only logs an error.
	/// </summary>
	[TriggerAction("ResetVisualState", "Reset visual state", "UI", "Resets the visual state of a UI element.", "Reset the visual state of the UI element with ID ({0}).")]
	public class ResetVisualState : TriggerAction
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

		public override IEnumerator Execute()
		{
			GameObject go = triggerIDService.GetWidgetByID(uiId);
			if (go == null)
			{
				Logger.Error(string.Format("Could not find Widget with ID '{0}'.", uiId));
				yield break;
			}

			uiTutorialService.ResetVisualState(go);
		}
	}
}
