/*
 * Holds the player's single army-line inventory item and reads and writes its data string as a
 * serialized ArmyLine. PostConstruct shares unitData with ArmyLine and listens for inventory
 * updates. Init then requests the army-line inventory, and the response either creates the item,
 * fills its empty data with defaults, or just stores it. Later saves replace unowned skins with
 * owned ones of the same class and send an update only when the text changes. The local copy is
 * set as soon as a request is sent, and new skin items received while an item is held are added to
 * the line automatically.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
    public class ArmyLineSaveManager : IArmyLineSaveManager
    {
        [Inject] public IUnitDataProvider unitData { get; set; }
        [Inject] public IInventoryService inventoryService { get; set; }
        [Inject] public INetworkService networkService { get; set; }
        [Inject] public InventoryUpdatedSignal inventoryUpdatedSignal { get; set; }
        [Inject] public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

        /// <summary>
        /// Stays null until the inventory response or the create request returns, and LoadArmyLine
        /// returns null until then.
        /// </summary>
        private ItemVO armyLineItem;

        [PostConstruct]
        public void PostConstruct()
        {
            // ArmyLine's static lookups depend on this assignment, so no class id can be resolved
            // before injection finishes.
            ArmyLine.unitData = unitData;
            inventoryUpdatedSignal.AddListener(OnInventoryUpdated);
        }

        public void Init()
        {
            inventoryService.RequestInventory(InventoryCategory.ARMY_LINE, OnItemsRetrievedHandler, false);
        }

        /// <summary>
        /// Items with no template id or no catalog entry are ignored. Items tagged as army lines
        /// set a flag, and the inventory is refetched once after the loop.
        /// </summary>
        private void OnInventoryUpdated(List<ItemVO> items)
        {
            bool armyLineAdded = false;
            foreach (var item in items)
            {
                if (item.template_id == null)
                {
                    continue;
                }
                var catalog = productCatalogData.GetData().keyedItems;
                if (catalog.ContainsKey(item.template_id))
                {
                    ProductVO product = catalog[item.template_id];
                    if (product.tag_ids.Contains(InventoryCategory.ARMY_LINE.id))
                    {
                        armyLineAdded = true;
                    }

                    // Skins are only merged once an army-line item is held. Each save updates
                    // armyLineItem.data at once, so several skins in one update build on each
                    // other.
                    if (armyLineItem != null)
                    {
                        if (product.tag_ids.Contains(InventoryCategory.DRAVAVIK.id) || product.tag_ids.Contains(InventoryCategory.UNITSKIN.id))
                        {
                            ArmyLine armyLine = LoadArmyLine();
                            if (armyLine != null)
                            {
                                armyLine.AddUnitSkinId(item.template_id);
                                SaveArmyLine(armyLine);
                            }
                        }
                    }
                }
            }

            if (armyLineAdded)
            {
                OnArmyLineAdded();
            }
            
        }

        public void OnArmyLineAdded()
        {
            inventoryService.RequestInventory(InventoryCategory.ARMY_LINE, OnItemsRetrievedHandler, false);
        }

        private void OnItemsRetrievedHandler(List<ItemVO> inventory, bool success)
        {
            if (success)
            {
                var inventorySize = inventory.Count;
                // An empty inventory means the account has no army line, so one is created with
                // default data.
                if (inventorySize == 0)
                {
                    GenerateInitialArmyLines();
                }
                else
                {
                    // Only the first item is used when several are returned.
                    armyLineItem = inventory[0];

                    // An existing item with empty data is filled with defaults derived from owned
                    // skins.
                    if (string.IsNullOrEmpty(armyLineItem.data))
                    {
                        string armyConfig = GetDefaultArmyLineData();
                        UpdateArmyLine(armyLineItem, armyConfig);
                    }
                }
            }
            else
            {
                Logger.Error("FATAL ERROR : Could not retrieve number army lines from inventory");
                // After a failed fetch armyLineItem is no longer null, so it is never left unset.
                armyLineItem = new ItemVO();
            }

        }

        private void GenerateInitialArmyLines()
        {
            Logger.Error("Could not find enough army lines, going to add some to fix this account");
            var tags = new List<string>() { "army_line" };

            // The new item carries the default serialized line as its data from the start.
            var request = new CreateItemRequestVO(tags, 1, GetDefaultArmyLineData(), "army_line_basic");
            request.onSuccess = response =>
            {
                // Replaces the held item with the first item the server returns.
                this.armyLineItem = response.items[0];
                Logger.Debug("Automatically added in some army lines to fix things");
            };

            request.onFailure = response =>
            {
                Logger.Error("Could not automatically add army lines");
            };
            networkService.ExecuteRequest(request);
        }

        private void UpdateArmyLine(ItemVO armyLineItem, string armyLineConfig)
        {

            var updateRequest = new UpdateItemRequestVO(armyLineItem.item_id, armyLineConfig, null, null);
            updateRequest.onSuccess = OnArmyLineConfigSuccess;
            updateRequest.onFailure = OnArmyLineConfigFailure;

            networkService.ExecuteRequest(updateRequest);

            // The local data is set right after sending, without waiting for the reply. A failed
            // update leaves this value in place and only logs.
            armyLineItem.data = armyLineConfig;

        }

        private void OnArmyLineConfigSuccess(ItemResponseVO obj)
        {
            if (obj.items == null || obj.items.Count == 0)
            {
                return;
            }

            // Server data is copied back only when the reply is for the held item.
            if (armyLineItem.item_id == obj.items[0].item_id)
            {
                Logger.Debug("Successfully updated army line item : " + armyLineItem.item_id);
                armyLineItem.data = obj.items[0].data;
            }

        }

        private void OnArmyLineConfigFailure(ItemResponseVO obj)
        {
            Logger.Error("Failure for army line item update : " + obj.ToString() + " : " + obj.error + " army config needs to rollback");
        }

        public ArmyLine LoadArmyLine()
        {
            if (armyLineItem == null)
            {
                return null;
            }
            var armyLineString = armyLineItem.data;
            // Empty data counts as no saved line, and null is returned, as when no item is held.
            if (string.IsNullOrEmpty(armyLineString))
            {
                Logger.Error("Saved army line null");
                return null;
            }

            ArmyLine army = ArmyLine.StringToArmyLine(armyLineString);

            return army;
        }

        /// <summary>
        /// Requires armyLineItem to be set, since its data is read for comparison.
        /// </summary>
        public void SaveArmyLine(ArmyLine army)
        {
            var armyLine = army.GenerateSerializedArmyLineString();

            var updatedArmyLine = Hack_GetOwnershipFixedArmyLine(armyLine);

            // Unchanged text skips the network update.
            if (updatedArmyLine != armyLineItem.data)
            {
                UpdateArmyLine(armyLineItem, updatedArmyLine);
            }
        }

        /// <summary>
        /// Round-trips the text through ArmyLine. Each skin that is not owned is replaced by the
        /// first owned skin that resolves to the same class, and entries with no owned alternative
        /// stay as they were.
        /// </summary>
        private string Hack_GetOwnershipFixedArmyLine(string armyLineData)
        {
            ArmyLine armyLine = ArmyLine.StringToArmyLine(armyLineData);
            var allUnitSkins = inventoryService.GetOwnedAllUnitTypesSkinIds();
            foreach (var unitSkin in armyLine.GetUnitSkinIds())
            {
                if (!allUnitSkins.Contains(unitSkin.Value))
                {
                    var unitClass = ArmyLine.GetUnitClassIdFromUnitSkinId(unitSkin.Value);
                    // Each owned skin costs a full unit-list scan in GetUnitClassIdFromUnitSkinId.
                    foreach (var unitSkinId in allUnitSkins)
                    {
                        if (ArmyLine.GetUnitClassIdFromUnitSkinId(unitSkinId) == unitClass)
                        {
                            armyLine.AddUnitSkinId(unitClass, unitSkinId);
                            break;
                        }
                    }
                }
            }

            return armyLine.GenerateSerializedArmyLineString();
        }

        public ArmyLine GetArmyFilteredByOwned(ArmyLine armyLine)
        {
            // Builds a separate line, so the input keeps its unowned entries.
            var newArmyLine = new ArmyLine();
            var allUnitSkins = inventoryService.GetOwnedAllUnitTypesSkinIds();
            foreach (var pair in armyLine.GetUnitSkinIds())
            {
                if (allUnitSkins.Contains(pair.Value))
                {
                    newArmyLine.AddUnitSkinId(pair.Key, pair.Value);
                }
            }

            return newArmyLine;
        }

        public List<string> GetOwnershipFilteredArmyLineStrings()
        {
            var armyLinesStrings = new List<string>();
            // With no saved line this yields an empty string, and the list always holds exactly
            // one entry.
            var savedArmyLine = LoadArmyLine() ?? new ArmyLine();
            armyLinesStrings.Add(GetArmyFilteredByOwned(savedArmyLine).GenerateSerializedArmyLineString());
            return armyLinesStrings;
        }

        private string GetDefaultArmyLineData()
        {
            var ownedUnitSkins = inventoryService.GetOwnedAllUnitTypesSkinIds();
            ArmyLine defaultArmyLine = new ArmyLine();

            foreach (var unitSkin in ownedUnitSkins)
            {
                // Each owned skin is keyed by its looked-up class, so when two skins share a class
                // the later one wins.
                defaultArmyLine.AddUnitSkinId(unitSkin);
            }

            // The fixed seed is used only when the player owns no skins at all.
            if (ownedUnitSkins.Count == 0)
            {
                Hack_SeedInitialArmyLine(defaultArmyLine);
            }

            return defaultArmyLine.GenerateSerializedArmyLineString();
        }

        private void Hack_SeedInitialArmyLine(ArmyLine army)
        {
            // Class ids are given directly, so seeding needs no unitData lookup.
            army.AddUnitSkinId("GRUNT", "grunt_military");
            army.AddUnitSkinId("HEAVY", "heavy_military");
            army.AddUnitSkinId("SNIPER", "sniper_military");
            army.AddUnitSkinId("ENGINEER", "engineer_military");
            army.AddUnitSkinId("SCOUT", "scout_military");
            army.AddUnitSkinId("TRUCK", "truck_military");
            army.AddUnitSkinId("MORTAR", "mortar_military");
            army.AddUnitSkinId("ANTIAIR", "antiair_military");
            army.AddUnitSkinId("TANK", "tank_military");
            army.AddUnitSkinId("ACHOPPER", "achopper_military");
            army.AddUnitSkinId("JET", "jet_military");
            army.AddUnitSkinId("BOMBER", "bomber_military");
            army.AddUnitSkinId("FORTRESS", "fortress_military");
            army.AddUnitSkinId("SKIPPER", "skipper_military");
            army.AddUnitSkinId("CARGO", "cargo_military");
            army.AddUnitSkinId("DESTROYER", "destroyer_military");
            army.AddUnitSkinId("BATTLESHIP", "battleship_military");
            army.AddUnitSkinId("DRAVAVIK_CHARGE", "dravavik_charge");
            army.AddUnitSkinId("airport", "airport");
            army.AddUnitSkinId("barracks", "barracks");
            army.AddUnitSkinId("seaport", "seaport");
            army.AddUnitSkinId("hq", "hq");
        }

    }
}
