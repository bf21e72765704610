/*
 * Trigger action that forces a unit's state machine into either the unselected state or the
 * finished-turn state. It reaches the machine through the unit's game object and the UnitMediator
 * component on it.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetUnitState",
		_name: "Set unit selectable state",
		_category: "Unit",
		_description: "Changes the state of a unit to Unselected/FinishedTurn.",
		_summaryFormat: "Change state of ({1}) so unit can be selectable: ({0})")]
	public class SetUnitStateTriggerAction : TriggerAction
	{
		[Inject] public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

		[TriggerParam(0, Key = "Enabled?")]
		bool newState { get { return GetParamValue<bool>(0); } }

		[TriggerParam(1, Key = "Unit")]
		UnitModel unitModel { get { return GetParamValue<UnitModel>(1); }}

		public override IEnumerator Execute()
		{
			GameObject unitGo = unitGameObjectService.GetGameObject(unitModel);
			UnitMediator unitView = unitGo.GetComponent<UnitMediator>();

			// A true parameter puts the unit in UnitUnselectedState, and false puts it in
			// UnitFinishedTurnState. ChangeState is called whatever the unit's current state is.
			if (newState)
			{
				unitView.unitStateMachine.ChangeState<UnitUnselectedState>();
			}
			else
			{
				unitView.unitStateMachine.ChangeState<UnitFinishedTurnState>();
			}

			yield break;
		}
	}
}
