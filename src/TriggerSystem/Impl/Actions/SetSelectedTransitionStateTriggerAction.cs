/*
 * Trigger action that writes the isSelectedStateTransitionAllowed flag on the blackboard data of
 * the injected entity selection state machine.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using RalveZa.EntitySelectionSystem;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "SetSelectedTransitionEnabled",
		_name: "Allow/Disallow Selected state transition",
		_category: "Match",
		_description: "Disables/Enalbes the ability to transition to selected state",
		_summaryFormat: "Transition to selected state is set to ({0})")]
	public class SetSelectedTransitionStateTriggerAction : TriggerAction
	{
		[Inject] public IStateMachine<EntitySelectionBlackboard> highLevelStateMachine { get; set; }

		[TriggerParam(0, Key = "Enabled")]
		bool transitionEnabled { get { return GetParamValue<bool>(0); } }


		public override IEnumerator Execute()
		{
			// Writes straight into the machine's shared blackboard data. The value stays until
			// another write changes it, and this action never resets it.
			highLevelStateMachine.data.isSelectedStateTransitionAllowed = transitionEnabled;
			yield break;
		}
	}
}
