using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Removes the tutorial arrow that points at a screen position.
	/// </summary>
	[TriggerAction("RemovePointAtXY", "Remove Point at Screen Position", "UI", "Removes the arrow pointing at a screen position.", "Remove the arrow pointing at a screen position.")]
	public class RemovePointAtXY : TriggerAction
	{
		[Inject]
		public IUITutorialService uiTutorialService { get; set; }

		public override IEnumerator Execute()
		{
			uiTutorialService.RemovePointAtXY();
			yield break;
		}
	}
}
