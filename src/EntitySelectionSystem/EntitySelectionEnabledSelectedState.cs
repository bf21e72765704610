/*
 * Handles the state where a piece is selected. On entry it sets up the shared managers the first
 * time only and initializes them on every entry, shows auras and attack previews for pieces of the
 * local player, and marks only the selected unit as ready. OnExit hides auras, cleans up the
 * managers, and resets each unit's ready state from whether it moved.
 */
using UnityEngine;
using RalveZa;

namespace RalveZa.EntitySelectionSystem
{
	public class EntitySelectionEnabledSelectedState : MonoBehaviourState<EntitySelectionBlackboard>
	{
		[Inject]
		public SelectedStateManagersBlackboard selectedStateManagersBlackboard {get; set;}

        [Inject]
        public SetAuraTilesVisibleSignal setAuraTilesVisibleSignal {get; set;}

		[Inject]
		public IUnitIndicatorsService unitIndicatorsService {get; set;}
        
        [Inject]
        public IMatchPlayers matchPlayers {get; set;}

        private bool initialized = false;

		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);

			// The blackboard keeps the manager objects across entries, so Setup runs once per
			// state instance and Init runs on each entry.
			if (!initialized)
			{
				selectedStateManagersBlackboard.Setup(data, this.stateMachine, this.gameObject);
				initialized = true;
			}

            UnitModel unit = data.selectedUnit;
            // For a building selection there is no selected unit, so the building's associated
            // unit stands in for ownership checks.
            if (unit == null)
            {
                unit = data.selectedBuilding.associatedUnitBuilding;
            }
            if (unit.owner == matchPlayers.localPlayer)
            {
                setAuraTilesVisibleSignal.Dispatch(data.selectedUnit, true);
            }
			selectedStateManagersBlackboard.Init();
			if (unit.owner == matchPlayers.localPlayer)
			{
				selectedStateManagersBlackboard.reticleVisualsManager.SetAttackPreviewIcons(unit,null);
			}
			
			// With a building selected, selectedUnit is null and every unit is marked not ready.
			foreach(UnitModel unitModel in data.controllingPlayer.units)
			{
				if(unitModel == data.selectedUnit)
				{
					unitIndicatorsService.SetUnitReadyState(unitModel,true);
				}
				else
				{
					unitIndicatorsService.SetUnitReadyState(unitModel,false);
				}
			}
		}

		public override void OnExit(StateTransitionData transitionData)
		{
			base.OnExit(transitionData);

            setAuraTilesVisibleSignal.Dispatch(null, false);
			selectedStateManagersBlackboard.CleanUp();

			foreach(UnitModel unitModel in data.controllingPlayer.units)
			{
				// On exit a unit is ready again exactly when it has not moved this turn.
				unitIndicatorsService.SetUnitReadyState(unitModel,!unitModel.movedThisTurn);
			}
		}

	}
}
