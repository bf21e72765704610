/*
 * Tracks, for each unit class, the highest upgrade level the player owns, and sends upgrade
 * requests to the server while announcing predicted results ahead of the reply. Init must run
 * first: it creates both lookups, asks the inventory service for unit and building data, and
 * subscribes to inventory updates, and all three paths feed AddUpdateCurrentUpgrades. Building
 * inventory also fills a map from each deployable unit class to the class of the building that
 * deploys it. RequestUpgrade combines both maps with building XP read from IXPService to predict
 * outputs before the network call. On success it caches the returned items and raises tracked
 * levels; on failure it re-dispatches each prediction flagged as failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RalveZa;

using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.context.api;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class EntityUpgradeService : IEntityUpgradeService
    {
        /// <summary>
        /// Top upgrade_level. GetNextUpgrade returns its input unchanged at this level rather than
        /// asking the provider for level 6.
        /// </summary>
        public const int MAX_UPGRADE_LEVEL = 5;
        /// <summary>
        /// These dependencies are filled by StrangeIoC property injection after construction, so
        /// they can be used from Init onward but not inside a constructor.
        /// </summary>
        [Inject] public INetworkService networkService { get; set; }
        [Inject] public IMessageService messageService { get; set; }
        [Inject] public global::IUnitDataProvider unitData { get; set; }
        [Inject] public IVersionedKeyedGameDataProvider<ComponentVO> componentData { get; set; }
        [Inject] public IAttachmentDataProvider attachmentData { get; set;}
        [Inject] public IUpgradeDataProvider upgradeData { get; set; }
        [Inject] public IInventoryService inventoryService { get; set; }
        [Inject] public IXPService xpService { get; set; }
        [Inject] public IUnitInventoryService unitInventory { get; set; }
        [Inject] public UnitUpgradedSignal unitUpgradedSignal { get; set; }
        [Inject] public UnitUpgradeRequestedSignal unitUpgradeRequestedSignal { get; set; }
        [Inject] public UpdateBalanceSignal updateBalanceSignal { get; set; }
        [Inject] public InventoryUpdatedSignal inventoryUpdatedSignal { get; set; }

        /// <summary>
        /// Maps a unit class to the id of the highest-level ComponentedUnitVO seen in inventory for
        /// that class. Readers resolve the id back to a VO through unitData.
        /// </summary>
        private Dictionary<string, string> currentUpgradeUnitVO;
        /// <summary>
        /// Maps a unit class a building can deploy to that building's unit_class. The first
        /// building found for a class wins, and nothing ever removes entries, not even
        /// RefreshToLatestUpgrades.
        /// </summary>
        private Dictionary<string, string> unitToBuildingClassLookup;

        /// <summary>
        /// Both dictionaries stay null until this method runs. The lookups are filled only when the
        /// inventory callbacks fire, so they may still be empty right after Init.
        /// </summary>
        public void Init()
        {
            currentUpgradeUnitVO = new Dictionary<string, string>();
            unitToBuildingClassLookup = new Dictionary<string, string>();
            RefreshToLatestUpgrades();
            inventoryUpdatedSignal.AddListener(OnInventoryUpdated);
        }

        /// <summary>
        /// Clears only the level map and then refills it from fresh unit and building inventory
        /// queries. The unit-to-building map keeps its earlier entries.
        /// </summary>
        public void RefreshToLatestUpgrades()
        {
            currentUpgradeUnitVO.Clear();
            // kick off unit data inventory query
            inventoryService.RequestInventory(InventoryCategory.UNITDATA, OnItemsRetrievedHandlerUnitData);
            inventoryService.RequestInventory(InventoryCategory.BUILDINGDATA, OnItemsRetrievedHandlerBuildingData);
        }

        /// <summary>
        /// On success, merges owned unit data into the level map. On failure the map keeps whatever
        /// it had and only an error is logged.
        /// </summary>
        private void OnItemsRetrievedHandlerUnitData(List<ItemVO> inventory, bool success)
        {
            if (success)
            {
                AddUpdateCurrentUpgrades(inventory);
            }
            else
            {
                Logger.Error("Could not get inventory information about what unitdata upgrades player have!");
            }
        }

        /// <summary>
        /// Merges levels like the unit handler, then builds unitToBuildingClassLookup. For each
        /// distinct building template id that does not contain "tutorial", it finds the building's
        /// DEPLOY component and maps every unit class it can build to the building's class.
        /// </summary>
        private void OnItemsRetrievedHandlerBuildingData(List<ItemVO> inventory, bool success)
        {
            if (success)
            {
                AddUpdateCurrentUpgrades(inventory);

                // create unitclass/buildingclass lookup
                string[] currentBuildingTemplates = inventory
                    .Select(i => i.template_id)
                    .Distinct() // dedupe
                    .Where(i => !i.Contains("tutorial"))
                    .ToArray();

                foreach (string templateID in currentBuildingTemplates)
                {
                    ComponentedUnitVO building = unitData[templateID];
                    AttachmentVO attachmentVO = attachmentData[building.id];
                    // Takes the first component id in the attachment list whose component type is
                    // DEPLOY. That component's VO lists the unit classes this building produces.
                    string deployComponentId = attachmentVO.component_list.Find(comp => componentData[comp].type == ComponentType.DEPLOY.id);
                    DeployComponentVO deployComponentVO = (DeployComponentVO)componentData[deployComponentId];

                    foreach (String unitClass in deployComponentVO.build_unit_class_ids)
                    {
                        // Only the first building listing a unit class is recorded. If templates A
                        // and B both list class U, U maps to whichever of A or B came first in the
                        // inventory order.
                        if (!unitToBuildingClassLookup.ContainsKey(unitClass))
                        {
                            unitToBuildingClassLookup.Add(unitClass, building.unit_class);
                        }
                    }
                }
            }
            else
            {
                Logger.Error("Could not get inventory information about what buildingData upgrades player have!");
            }
        }

        /// <summary>
        /// Listener for pushed inventory changes. Each pushed item list is merged the same way, so
        /// upgrades granted through other paths also raise the tracked level.
        /// </summary>
        private void OnInventoryUpdated(List<ItemVO> items)
        {
            AddUpdateCurrentUpgrades(items);
        }

        /// <summary>
        /// Skips items with no template id and items whose template id is not a key in
        /// unitData.allUnitModels. Only the remaining items are passed on for the level comparison.
        /// </summary>
        private void AddUpdateCurrentUpgrades(List<ItemVO> items)
        {
            foreach (ItemVO item in items)
            {
                if (String.IsNullOrEmpty(item.template_id))
                    continue;

                ComponentedUnitModel unitModel;
                if (unitData.allUnitModels.TryGetValue(item.template_id, out unitModel))
                {
                    AddUpdateCurrentUpgrade(unitModel.vo);
                }
            }
        }

        /// <summary>
        /// Keeps the higher level for each class. An unseen class is added, and an existing one is
        /// replaced only when the incoming upgrade_level is strictly greater. Example: stored 2 and
        /// incoming 3 replaces it; incoming 2 or 1 leaves it unchanged.
        /// </summary>
        private void AddUpdateCurrentUpgrade(ComponentedUnitVO unitVO)
        {
            string existingUnitVOid;
            if (currentUpgradeUnitVO.TryGetValue(unitVO.unit_class, out existingUnitVOid))
            {
                ComponentedUnitVO existingUnitVO = unitData[existingUnitVOid];
                if (unitVO.upgrade_level > existingUnitVO.upgrade_level)
                {
                    currentUpgradeUnitVO[unitVO.unit_class] = unitVO.id;
                }
            }
            else
            {
                currentUpgradeUnitVO.Add(unitVO.unit_class, unitVO.id);
            }
        }

        /// <summary>
        /// Example: a level 2 unit returns the provider's VO for the same class at level 3. A unit
        /// at MAX_UPGRADE_LEVEL returns the same object it was given.
        /// </summary>
        public ComponentedUnitVO GetNextUpgrade(ComponentedUnitVO unit)
        {
            if (unit.upgrade_level == MAX_UPGRADE_LEVEL)
            {
                return unit;
            }
            return unitData.GetUnitVOForClassAndLevel(unit.unit_class, unit.upgrade_level+1);
        }

        /// <summary>
        /// Mirror of GetNextUpgrade. At level 0 it returns the input; otherwise it returns the
        /// provider's VO for the same class at level minus 1.
        /// </summary>
        public ComponentedUnitVO GetPrevUpgrade(ComponentedUnitVO unit)
        {
            if (unit.upgrade_level == 0)
            {
                return unit;
            }
            return unitData.GetUnitVOForClassAndLevel(unit.unit_class, unit.upgrade_level-1);
        }

        /// <summary>
        /// Returns null when the class has no entry in the level map, which includes any call
        /// before the inventory handlers have run.
        /// </summary>
        public ComponentedUnitVO GetCurrentUpgradeLevelUnitVOForClass(string unitClass)
        {
            string currentUnitVOID;
            if (!currentUpgradeUnitVO.TryGetValue(unitClass, out currentUnitVOID))
            {
                return null;
            }

            return unitData[currentUnitVOID];
        }

        /// <summary>
        /// Returns the tracked VO ids for all classes, in dictionary enumeration order, as a new
        /// list on each call.
        /// </summary>
        public List<string> GetAllCurrentUpgradeLevelUnitData()
        {
            return currentUpgradeUnitVO.Select(kv => kv.Value).ToList();
        }

        /// <summary>
        /// Uses the first prerequisite whose id starts with "building_hq_" and returns that
        /// building VO's upgrade_level, so a prerequisite HQ at level 3 gives 3. Returns 0 when no
        /// such prerequisite exists.
        /// </summary>
        public int GetCorpLevelRequired(ComponentedUnitVO unit)
        {
            var upgradeVO = upgradeData[unit.id];
            UpgradePrerequisiteProductVO prerequisiteBd = upgradeVO.prerequisite_product_records.Find(r => r.id.StartsWith("building_hq_"));
            if (prerequisiteBd == null)
            {
                return 0;
            }
            ComponentedUnitVO requiresBuildingVO = unitData[prerequisiteBd.id];
            return requiresBuildingVO.upgrade_level;
        }

        /// <summary>
        /// Runs the full XP calculation and keeps only the local required amount; the
        /// total-required variant below works the same way.
        /// </summary>
        public int GetLocalBuildingXpRequired(ComponentedUnitVO building)
        {
            int localXPCollected;
            int localXPRequired;
            int totalXPRequired;
            GetBuildingXPProgress(building, out localXPCollected, out localXPRequired, out totalXPRequired);
            return localXPRequired;
        }

        public int GetTotalBuildingXpRequired(ComponentedUnitVO building)
        {
            int localXPCollected;
            int localXPRequired;
            int totalXPRequired;
            GetBuildingXPProgress(building, out localXPCollected, out localXPRequired, out totalXPRequired);
            return totalXPRequired;
        }

        /// <summary>
        /// Public overload that drops the total-required output.
        /// </summary>
        public void GetBuildingXPProgress(ComponentedUnitVO building, out int localXPCollected, out int localXPRequired)
        {
            int totalXPRequired;
            GetBuildingXPProgress(building, out localXPCollected, out localXPRequired, out totalXPRequired);
        }

        /// <summary>
        /// Reads the class's collected XP from xpService.buildingXPLookup and the "xp_"
        /// prerequisite thresholds for this level and the next. Local values count from this
        /// level's threshold: thresholds 100 and 250 with 180 collected give 80 of 150 locally and
        /// 250 in total. At MAX_UPGRADE_LEVEL both thresholds come from the same record, so local
        /// required is 0.
        /// </summary>
        private void GetBuildingXPProgress(ComponentedUnitVO building, out int localNumCollected, out int localNumRequired, out int totalRequired)
        {
            ComponentedUnitVO nextUpgrade = GetNextUpgrade(building);
            // xp_* may not exist in prerequisites for level zero upgrades after removal of global corp level system, so for zero stars, assume numberOfStars of zero
            UpgradePrerequisiteProductVO xpPreviousLevel = upgradeData[building.id].prerequisite_product_records.FirstOrDefault(p => p.id.StartsWith("xp_"));
            UpgradePrerequisiteProductVO xpNextLevel = upgradeData[nextUpgrade.id].prerequisite_product_records.FirstOrDefault(p => p.id.StartsWith("xp_"));
            
            // The replacement record carries only the next level's id and leaves quantity at its
            // default. As a result, local required equals total required for level 0 buildings.
            if (building.upgrade_level == 0)
            {
                // one star is granted on deployment, constraining the total and local to the same value
                xpPreviousLevel = new UpgradePrerequisiteProductVO { id = xpNextLevel.id }; // prepare empty product
            }

            // If either threshold is missing, an error is logged and fixed values are returned: 0
            // collected and 10 required, both locally and in total.
            if (xpPreviousLevel != null && xpNextLevel != null)
            {
                // Collected XP comes from the XP service's cached item for this building class, so
                // it reflects whatever that service last received.
                localNumCollected = (int)xpService.buildingXPLookup[building.unit_class].quantity - xpPreviousLevel.quantity;
                localNumRequired = xpNextLevel.quantity - xpPreviousLevel.quantity;
                totalRequired = xpNextLevel.quantity;
            }
            else
            {
                Logger.Error("Could not find 'xp_*' product prerequisite for building upgrades");
                localNumCollected = 0;
                localNumRequired = 10;
                totalRequired = localNumRequired;
            }
        }

        /// <summary>
        /// Predictions always include the upgraded unit itself. A building's next level is added
        /// when its collected XP plus 1 equals the required amount: first the non-HQ building that
        /// deploys this unit, then the HQ. All predictions go out through
        /// unitUpgradeRequestedSignal before the request is sent.
        /// </summary>
        public void RequestUpgrade(UpgradeEntryData upgradeEntryData, UpgradeResponseHandler onUpgradeResponseHandler)
        {
            Logger.Log("Requesting upgrade of : " + upgradeEntryData.upgrade_id);

            ComponentedUnitVO currentUnitVO = unitData[upgradeEntryData.upgrade_id];

            List<ComponentedUnitVO> predictedOutputUnits = new List<ComponentedUnitVO>();
            predictedOutputUnits.Add(currentUnitVO);

            // if building, predict that an xp unit will be granted
            ComponentedUnitVO currentBuilding = GetCurrentUpgradeLevelUnitVOForClass(unitToBuildingClassLookup[currentUnitVO.unit_class]);
            // The deploying building is found through unitToBuildingClassLookup and then the level
            // map. HQ is excluded here because the block below checks the HQ for every request, so
            // its next level is not added twice.
            if (currentBuilding.unit_class != "HQ")
            {
                int currentNumerator;
                int currentDenominator;
                GetBuildingXPProgress(currentBuilding, out currentNumerator, out currentDenominator);

                // Example: 9 of 10 collected means this upgrade would reach 10, so the building's
                // next level is predicted as an output too.
                if (currentNumerator + 1 == currentDenominator)
                {
                    predictedOutputUnits.Add(GetNextUpgrade(currentBuilding));
                }
            }

            // we always predict that an xp unit will be granted
            ComponentedUnitVO currentCommandCenter = GetCurrentUpgradeLevelUnitVOForClass("HQ");
            int currentXPCommandNumerator;
            int currentXPCommandDenominator;
            // The HQ is checked on every request with the same collected plus 1 equals required
            // test.
            GetBuildingXPProgress(currentCommandCenter, out currentXPCommandNumerator, out currentXPCommandDenominator);
            if (currentXPCommandNumerator+1 == currentXPCommandDenominator)
            {
                predictedOutputUnits.Add(GetNextUpgrade(currentCommandCenter));
            }

            // update predicted items
            foreach (ComponentedUnitVO output in predictedOutputUnits)
            {
                // Each prediction is dispatched before the network request, so listeners hear of
                // it ahead of the server's answer.
                Logger.Log("PREDICTED OUTPUT: " + output);
                unitUpgradeRequestedSignal.Dispatch(output);
            }

            // Both callbacks capture predictedOutputUnits and onUpgradeResponseHandler. No final
            // result is signalled until one of the callbacks runs.
            UpgradeRequestVO requestVO = new UpgradeRequestVO(upgradeEntryData);
            requestVO.onSuccess = (UpgradeResponseVO upgradeResponseVO) =>
            {
                // Granted items and updated inventory items both go into the inventory cache. Only
                // the granted items are then checked for unit or building data tags and merged
                // into the level map.
                List<ItemVO> rewardItems = new List<ItemVO>(upgradeResponseVO.items);
                rewardItems.AddRange(upgradeResponseVO.updated_inventory_items);

                inventoryService.AddItemsToCache(rewardItems);
                
                foreach(ItemVO item in upgradeResponseVO.items)
                {
                    // Only items tagged as building data or unit data count as upgrade outputs;
                    // other reward items are cached but not signalled.
                    if (item.tag_ids.Contains(InventoryCategory.BUILDINGDATA.id) || item.tag_ids.Contains(InventoryCategory.UNITDATA.id))
                    {
                        Logger.Log("ACTUAL OUTPUT ITEM: " + item.template_id);
                        unitUpgradedSignal.Dispatch(unitData[item.template_id], true);
                    }
                }

                // This merge runs after the unitUpgradedSignal dispatches above, so those
                // listeners are called before this method updates the level map itself.
                AddUpdateCurrentUpgrades(upgradeResponseVO.items);

                updateBalanceSignal.Dispatch(upgradeResponseVO.currency_balance, false); // don't need to animate here

                onUpgradeResponseHandler(upgradeResponseVO, true);
            };
            // Nothing is rolled back locally. Each prediction is re-dispatched through
            // unitUpgradedSignal with false, the error text is shown, and the handler receives
            // null and false.
            requestVO.onFailure = (UpgradeResponseVO responseVO) =>
            {
                foreach (ComponentedUnitVO output in predictedOutputUnits)
                {
                    Logger.Log("FAILED TO UPGRADE PREDICTED OUTPUT: " + output);
                    unitUpgradedSignal.Dispatch(output, false);
                }

                string message = string.Format("return info: {0} error: {1} url: {2}", responseVO.return_info, responseVO.error, responseVO.method);
                messageService.ShowError(message);
                onUpgradeResponseHandler(null, false);
            };
            // Both callbacks are attached before the request is executed, so either outcome finds
            // a handler in place.
            networkService.ExecuteRequest(requestVO);
        }
    }
}
