/*
 * Trigger action that sets a unit's movedThisTurn flag and then makes sure the unit's state
 * machine is in the unselected state. It goes from the unit model to its game object through the
 * game object service. It then reaches the state machine through the UnitMediator component on
 * that object.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "SetUnitMovedThisTurn",
		_name: "Set unit's MovedThisTurn flag",
		_category: "Unit",
		_description: "Set's the unit's MovedThisTurn state.",
		_summaryFormat: "Set ({0}) MovedThisTurn state to ({1}).")]
	public class SetUnitMovedThisTurnTriggerAction : TriggerAction
	{
		[TriggerParam(0, Key = "Unit")]
		UnitModel unit { get { return GetParamValue<UnitModel>(0); } }

		[TriggerParam(1, Key = "Moved")]
		bool movedState { get { return GetParamValue<bool>(1); } }

		[Inject] public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

		public override IEnumerator Execute()
		{
			// The model flag is written first, before any lookup of the game object.
			unit.movedThisTurn = movedState;

			GameObject unitGo = this.unitGameObjectService.GetGameObject(unit);
			UnitMediator unitMediator = unitGo.GetComponent<UnitMediator>();

			// Changes state only when the unit is in some other state, and logs a warning first. A
			// unit that is already unselected is left as it is.
			if (!(unitMediator.unitStateMachine.currentState.Equals<UnitUnselectedState>()))
			{
				Logger.Warn("Forcing unit to unselected state");
				unitMediator.unitStateMachine.ChangeState<UnitUnselectedState>();
			}

			yield break;
		}
	}
}
