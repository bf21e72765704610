/*
 * Trigger action that asks the UI tutorial service to show an arrow with localized text at a
 * screen position. It does all its work in the first step it is executed.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "PointAtCoord",
		_name: "Point at Screen Position (Vector2)",
		_category: "UI",
		_description: "Points out a given X,Y Coordinate.",
		_summaryFormat: "Point an arrow in direction ({0}) at ({2}) with text ({1}).")]
	public class PointAtCoord : TriggerAction
	{
		[Inject] public IUITutorialService uiTutorialService { get; set; }

		[TriggerParam(0, Key = "Direction")]
		string direction { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "LOC KEY")]
		string locKey { get { return GetParamValue<string>(1); } }

		[TriggerParam(2, Key = "Screen Coordinate")]
		Vector2 coord { get { return GetParamValue<Vector2>(2); } }

		public override IEnumerator Execute()
		{
			// The Vector2 parameter is split into its x and y components. The direction and
			// localization key are passed through unchanged.
			uiTutorialService.PointAtXY(direction, locKey, coord.x, coord.y);
			yield break;
		}
	}
}
