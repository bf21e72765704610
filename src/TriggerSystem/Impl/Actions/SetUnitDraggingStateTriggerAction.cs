/*
 * Trigger action that sets the dragIsAllowed flag on the injected selected-state managers
 * blackboard from a boolean parameter.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetUnitDragging",
		_name: "Set Unit Dragging",
		_category: "Unit",
		_description: "Enabled/disables unit dragging.",
		_summaryFormat: "Set Unit dragging allow state to ({0})")]
	public class SetUnitDraggingStateTriggerAction : TriggerAction
	{
		[Inject] 
		public SelectedStateManagersBlackboard selectedStateManagersBlackboard { get; set; }

		[TriggerParam(0, Key = "Enabled")]
		bool enableDragging { get { return GetParamValue<bool>(0); } }


		public override IEnumerator Execute()
		{
			// This is a plain field write on a shared blackboard. The value remains until
			// something else assigns it.
			selectedStateManagersBlackboard.dragIsAllowed = enableDragging;
			yield break;
		}
	}
}
