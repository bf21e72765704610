/*
 * Trigger action that looks up a UI widget by its trigger ID and asks the tutorial service to
 * point an arrow at that widget's transform, with localized text beside it.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions 
{
	[TriggerAction(
		_uid: "PointAtUIElement",
		_name: "Point at UI Element",
		_category: "UI",
		_description: "Points out a given UI Element.",
		_summaryFormat: "Point an arrow on the ({1}) side of the UI element with ID ({0}) with text ({2}).")]
	public class PointAtUIElement : TriggerAction
	{
		[Inject] public ITriggerIDService triggerIDService { get; set; }
		[Inject] public IUITutorialService uiTutorialService { get; set; }

		[TriggerParam(0, Key = "UI ID")]
		string uiId { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "Direction of arrow relative to UI")]
		string direction { get { return GetParamValue<string>(1); } }

		[TriggerParam(2, Key = "Localization key")]
		string locKey { get { return GetParamValue<string>(2); } }

		public override IEnumerator Execute()
		{
			GameObject go = triggerIDService.GetWidgetByID(uiId);
			// When no widget is found, the outcome depends on the ID. A null ID logs an error and
			// ends the action. A non-null ID that matches nothing logs an error and then yields
			// every frame, so the action never completes.
			if (go == null) {
				if (uiId == null) {
					Logger.Error("uiId must not be null.");
					yield break;
				}
				Logger.Error(string.Format("Could not find Widget with ID '{0}'. Action will never exit.", uiId));
				while(true) { 
					yield return null; 
				}
			}
			// Reached only when a widget was found, so go is non-null here.
			uiTutorialService.PointAtUI(go.transform, direction, locKey);
			yield break;
		}
	}
}
