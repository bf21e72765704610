/*
 * Builds the list of units a selected building may deploy and shows it through the factory
 * signals, passing the player's pick to a callback supplied by the caller. ShowDeployMenu
 * subscribes the callback to a private signal, looks up the controlling player's index and first
 * army line, and GenerateBuildableUnits then filters the building's unit class ids against match
 * settings and the army line. The factory button signal is relayed to that private signal only
 * between Init and CleanUp. HideDeployMenu removes one callback, and CleanUp replaces the signal,
 * which drops every callback.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using RalveZa.EntitySelectionSystem;

namespace RalveZa.EntitySelectionSystem
{
	public class DeployMenuManager : MoveOrActionManager
	{
		/// <summary>
		/// Private relay: callers subscribe here through ShowDeployMenu and never to the factory
		/// button signal itself.
		/// </summary>
		Signal<ComponentedUnitModel> onUnitSelected = new Signal<ComponentedUnitModel>();

        [Inject]
		public FactoryButtonSelectedSignal factoryUnitSelectedSignal { get; set; }

		[Inject]
		public ShowFactoryActionsSignal showFactoryActionsSignal { get; set; }

		[Inject]
		public HideFactoryActionsSignal hideFactoryActionsSignal { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public IComponentedUnitFactory componentedUnitFactory { get; set; }

        [Inject]
        public IUnitDataProvider unitData { get; set; }
        
		public override void Init()
		{
			base.Init();
			factoryUnitSelectedSignal.AddListener(OnFactoryUnitSelected);
		}

        public override void CleanUp()
		{
			base.CleanUp();
			factoryUnitSelectedSignal.RemoveListener(OnFactoryUnitSelected);
			onUnitSelected = new Signal<ComponentedUnitModel>();	
		}

        /// <summary>
        /// Returns true only when at least one unit was listed. The callback is subscribed before
        /// any check, so it stays subscribed after a false return until HideDeployMenu or CleanUp.
        /// </summary>
        public bool ShowDeployMenu(System.Action<ComponentedUnitModel> callback)
        {
            onUnitSelected.AddListener(callback);
            
			// The same player index is used for playerMatchSettings and unit_class_ids_allowed, so
			// both must list players in the same order.
			int playerIndex = currentMatchService.currentMatch.players.GetPlayerIndex(blackboard.selectionBlackboard.controllingPlayer.id);
			// Only the first army line of the player is consulted.
			ArmyLine currentArmyLine = currentMatchService.currentMatch.settings.playerMatchSettings[playerIndex].armyLines[0];

			if (currentArmyLine == null)
			{
				Logger.Error("Trying to enter into a match with a null army line, did the triggers not include a DeployCEO step?");
				return false;
			}

			return GenerateBuildableUnits(playerIndex, currentArmyLine);
        }
		
		private bool GenerateBuildableUnits(int playerIndex, ArmyLine currentArmyLine)
        {
            BuildingModel buildingModel = blackboard.selectionBlackboard.selectedBuilding;

            List<ComponentedUnitModel> componentedUnitModels = new List<ComponentedUnitModel>();

            bool hqHasDeployedUnits = blackboard.selectionBlackboard.controllingPlayer.hqDeployedUnits.Count > 0;
            // Buildings whose id starts with "hq" offer units only while the controlling player
            // has no hq-deployed units, and all other buildings always do. For example, an hq with
            // one deployed unit yields an empty list, dispatches the hide signal, and returns
            // false.
            if ((buildingModel.id.StartsWith("hq") && !hqHasDeployedUnits) || (!buildingModel.id.StartsWith("hq")))
            {
                Dictionary<string, List<string>> allowedUnitClassIdsDictionary = currentMatchService.currentMatch.settings.vo.unit_class_ids_allowed[playerIndex];
                // The indexer throws when the building id has no entry for this player.
                List<string> allowedUnitClassIds = allowedUnitClassIdsDictionary[buildingModel.id];
                foreach (var allowedUnitClassId in allowedUnitClassIds)
                {
                    // A class is listed only when it is allowed for this player at this building,
                    // buildable by the building, and present in the army line. A class with no
                    // unit data ref is then skipped without notice.
                    if (buildingModel.buildUnitClassIds.Contains(allowedUnitClassId) && currentArmyLine.ContainsUnitClassId(allowedUnitClassId))
                    {
                        Dictionary<string, string> unitClassesToUnitDataRefs = currentMatchService.currentMatch.settings.playerMatchSettings[playerIndex].unitClassIdToUnitDataRefs;
                        string unitDataRef;
                        if (unitClassesToUnitDataRefs.TryGetValue(allowedUnitClassId, out unitDataRef))
                        {
                            ComponentedUnitModel componentedUnit = componentedUnitFactory.CreateComponentedUnit(unitDataRef, -1);
                            // Writes the skin id straight into the new unit through the out
                            // parameter; the call's return value is ignored.
                            currentArmyLine.GetUnitSkinIdForUnitClassId(allowedUnitClassId, out componentedUnit.selectedSkinId);
                            componentedUnitModels.Add(componentedUnit);
                        }
                    }
                }
            }


			if (componentedUnitModels.Count > 0)
			{
				showFactoryActionsSignal.Dispatch(componentedUnitModels, buildingModel.deployComponent);
			}
			else
			{
				hideFactoryActionsSignal.Dispatch(true);
			}
            
            return componentedUnitModels.Count > 0;
        }

        private void OnFactoryUnitSelected(ComponentedUnitModel unit)
        {
            onUnitSelected.Dispatch(unit);
        }

        public void HideDeployMenu(System.Action<ComponentedUnitModel> callback)
        {
            // Removes only this callback; other subscribers stay.
            onUnitSelected.RemoveListener(callback);
            hideFactoryActionsSignal.Dispatch(true);
        }
	}
}
