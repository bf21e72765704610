using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Points the tutorial arrow at a screen position given as separate x and y numbers, the form
	/// of PointAtCoord for scripts that keep the two parts apart.
	/// </summary>
	[TriggerAction("PointAtXY", "Point at Screen Position (X, Y)", "UI", "Points out a given X,Y Coordinate.", "Point an arrow in direction ({0}) at ({2}, {3}) with text ({1}).")]
	public class PointAtXY : TriggerAction
	{
		[Inject]
		public IUITutorialService uiTutorialService { get; set; }

		[TriggerParam(0, "Direction")]
		private string direction
		{
			get { return GetParamValue<string>(0); }
		}

		[TriggerParam(1, "LOC KEY")]
		private string locKey
		{
			get { return GetParamValue<string>(1); }
		}

		[TriggerParam(2, "Screen X")]
		private float posX
		{
			get { return GetParamValue<float>(2); }
		}

		[TriggerParam(3, "Screen Y")]
		private float posY
		{
			get { return GetParamValue<float>(3); }
		}

		public override IEnumerator Execute()
		{
			uiTutorialService.PointAtXY(direction, locKey, posX, posY);
			yield break;
		}
	}
}
