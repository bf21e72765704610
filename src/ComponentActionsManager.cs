/*
 * Builds one instance of each of seven component action types during Setup, then on each Init
 * picks those matching the components of the current unit and of the selected building, and
 * activates them. Setup must run before Init, because Init only draws from the list that Setup
 * filled, and the same instances are reused for every selection. Active unit actions and active
 * building actions are kept apart so that unit actions can be rebuilt alone through
 * InitializeUnitComponentActions. CleanUp calls CleanUp on every active action and empties both
 * lists.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using RalveZa.EntitySelectionSystem;

namespace RalveZa
{
    public class ComponentActionsManager : MoveOrActionManager
    {
        /// <summary>
        /// Filled once in Setup in the order added; SetActiveComponentActions scans it in this
        /// order, which sets the order in which matching actions are initialized.
        /// </summary>
        private List<IComponentAction> allComponentActions = new List<IComponentAction>();
        private List<IComponentAction> activeUnitComponentActions = new List<IComponentAction>();
        private List<IComponentAction> activeBuildingComponentActions = new List<IComponentAction>();

        [Inject(GameSceneInjection.INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder { get; set; }

        public override void Setup(SelectedStateManagersBlackboard bb)
        {
            base.Setup(bb);
            allComponentActions.Add(AddNewComponentAction<MoveComponentAction>(bb));
            allComponentActions.Add(AddNewComponentAction<DeployComponentAction>(bb));
            allComponentActions.Add(AddNewComponentAction<AttackComponentAction>(bb));
            allComponentActions.Add(AddNewComponentAction<LoadComponentAction>(bb));
            allComponentActions.Add(AddNewComponentAction<UnloadComponentAction>(bb));
            allComponentActions.Add(AddNewComponentAction<AffectComponentAction>(bb));
            allComponentActions.Add(AddNewComponentAction<FundsGeneratorComponentAction>(bb));
        }

        /// <summary>
        /// Creates the action with its parameterless constructor, fills its injected members
        /// through the cross-context binder, and only then calls Setup, so Setup already sees those
        /// members.
        /// </summary>
        private T AddNewComponentAction<T>(SelectedStateManagersBlackboard bb) where T : IComponentAction, new()
        {
            T componentAction = new T();
            ((IInjectionBinder)injectionBinder).injector.Inject(componentAction);
            componentAction.Setup(bb);
            return componentAction;
        }

        public override void Init()
        {
            base.Init();
			
			InitializeUnitComponentActions();
			InitializeBuildingComponentActions();
        }

        public override void CleanUp()
        {
            base.CleanUp();
            
            CleanUpUnitComponentActions();
            CleanUpBuildingComponentActions();
        }

        public void InitializeUnitComponentActions()
        {
            // Earlier unit actions are cleaned up first, so a repeated call neither keeps stale
            // actions nor adds the same one twice.
            CleanUpUnitComponentActions();
            UnitModel unitModel = blackboard.unitManager.currentUnit;
            // Only a unit owned by the controlling player that has not moved this turn gets
            // actions; otherwise the list stays empty.
            if (unitModel != null && unitModel.owner == blackboard.selectionBlackboard.controllingPlayer && !unitModel.movedThisTurn)
            {
                List<ComponentModel> componentModels = blackboard.unitManager.currentUnit.GetComponents();
                // The location is stored before any action's Init runs, because
                // UnloadComponentAction.Init reads currentLocation.
                blackboard.unitPathAndLocationManager.StoreUnitLocation();
                SetActiveComponentActions(componentModels, activeUnitComponentActions);
            }
            // Called even when no action was added; ShowActionMenu dispatches nothing for an empty
            // collection.
            blackboard.actionMenuManager.ShowActionMenu();
        }

        public void CleanUpUnitComponentActions()
        {
            foreach (IComponentAction componentAction in activeUnitComponentActions)
            {
                componentAction.CleanUp();
            }
            activeUnitComponentActions.Clear();
        }

        private void InitializeBuildingComponentActions()
        {
            CleanUpBuildingComponentActions();
            BuildingModel buildingModel = blackboard.selectionBlackboard.selectedBuilding;
            // A building not owned by the controlling player gets no actions.
            if (buildingModel != null && buildingModel.owner == blackboard.selectionBlackboard.controllingPlayer)
            {
                List<ComponentModel> componentModels = buildingModel.associatedUnitBuilding.GetComponents();
                SetActiveComponentActions(componentModels, activeBuildingComponentActions);
            }
        }

        public void CleanUpBuildingComponentActions()
        {
            foreach (IComponentAction componentAction in activeBuildingComponentActions)
            {
                componentAction.CleanUp();
            }
            activeBuildingComponentActions.Clear();
        }

        /// <summary>
        /// For each component, every action whose IsAssociatedComponent accepts it is added and
        /// initialized, with no duplicate check: an action that accepts two components of one unit
        /// is added and initialized twice.
        /// </summary>
        private void SetActiveComponentActions(List<ComponentModel> componentModels, List<IComponentAction> componentActionList)
        {
            foreach (ComponentModel componentModel in componentModels)
            {
                foreach (IComponentAction componentAction in allComponentActions)
                {
                    if (componentAction.IsAssociatedComponent(componentModel))
                    {
                        componentActionList.Add(componentAction);
                        componentAction.Init();
                    }
                }
            }
        }

    }
}
