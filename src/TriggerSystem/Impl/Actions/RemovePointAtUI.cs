using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Removes the tutorial arrow PointAtUIElement put on a UI element. An unknown ID only logs an
	/// error.
	/// </summary>
	[TriggerAction("RemovePointAtUI", "Remove Point at UI Element", "UI", "Removes the arrow pointing at a given UI Element.", "Remove the arrow pointing at the UI element with ID ({0}).")]
	public class RemovePointAtUI : TriggerAction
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

			uiTutorialService.RemovePointAtUI(go.transform);
		}
	}
}
