/*
 * Builds and keeps lookup tables of unit and skin inventory data, merging the game's unit models
 * with items from the inventory service and skin product entries from the product service. Init
 * must run first: it subscribes to inventory updates, creates both lookups, fires the asynchronous
 * requests whose callbacks fill them, and computes the global max stats. A skin entry is created
 * by whichever callback reaches it first, so its itemVO and its product fields fill in
 * independently. Selected skins are read from and written to the saved army line. The owned and
 * sorted properties recompute on each read, except sortedSkinIds, which caches its sorted result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace RalveZa
{
	public class UnitInventoryService : IUnitInventoryService
	{
		[Inject] public INetworkService networkService { get; set; }
		[Inject] public IMessageService messageService { get; set; }
		[Inject] public IInventoryService inventoryService { get; set; }
		[Inject] public IProductService productService { get; set; }
		[Inject] public IEntityUpgradeService entityUpgradeService { get; set; }
		[Inject] public IComponentedUnitFactory unitFactory { get; set; }
		[Inject] public IArmyLineSaveManager armyLineSaveManager { get; set; }
		[Inject] public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get;set; }
		[Inject] public IGameDataProvider<UnitSortingVO> unitSorting { get; set; }
		[Inject] public IUnitDataProvider unitData { get;set; }
		[Inject] public IVersionedKeyedGameDataProvider<ComponentVO> componentData { get;set; }
		[Inject] public IVersionedKeyedGameDataProvider<LootVO> lootData { get; set; }
		[Inject] public IAttachmentDataProvider attachmentData { get; set; }
		[Inject] public IUpgradeDataProvider upgradeData { get; set; }
		[Inject] public InventoryUpdatedSignal inventoryUpdatedSignal { get; set; }
		[Inject] public UnitInventorySkinEquippedSignal unitInventorySkinSelectedSignal { get; set; }

		/// <summary>
		/// Keeps only the buildings whose key is among the upgrade service's current-level unit
		/// IDs, then re-keys them by unitClass; ToDictionary throws if two kept entries share a
		/// unitClass, so each class may have only one current-level entry.
		/// </summary>
		public Dictionary<string, ComponentedUnitModel> ownedBuildings
		{
			get {
				HashSet<string> currentUpgradeLevelUnitIDs = new HashSet<string>(entityUpgradeService.GetAllCurrentUpgradeLevelUnitData());
				return unitData.allBuildings.Where(kv => currentUpgradeLevelUnitIDs.Contains(kv.Key)).ToDictionary(kv => kv.Value.unitClass, kv => kv.Value);
			}
		}

		/// <summary>
		/// Same filter and re-keying as ownedBuildings, applied to allSensos.
		/// </summary>
		public Dictionary<string, ComponentedUnitModel> ownedSensos
		{
			get {
				HashSet<string> currentUpgradeLevelUnitIDs = new HashSet<string>(entityUpgradeService.GetAllCurrentUpgradeLevelUnitData());
				return unitData.allSensos.Where(kv => currentUpgradeLevelUnitIDs.Contains(kv.Key)).ToDictionary(kv => kv.Value.unitClass, kv => kv.Value);
			}
		}

		/// <summary>
		/// Same filter and re-keying as ownedBuildings, applied to allUnitModels.
		/// </summary>
		public Dictionary<string, ComponentedUnitModel> ownedUnits
		{
			get {
				HashSet<string> currentUpgradeLevelUnitIDs = new HashSet<string>(entityUpgradeService.GetAllCurrentUpgradeLevelUnitData());
				return unitData.allUnitModels.Where(kv => currentUpgradeLevelUnitIDs.Contains(kv.Key)).ToDictionary(kv => kv.Value.unitClass, kv => kv.Value);
			}
		}

		/// <summary>
		/// Returns the first dravavik, in allSensos order, whose class appears in the saved army line;
		/// null when none does.
		/// </summary>
		public ComponentedUnitModel currentDravavik
		{
			get {
				var armyLine = armyLineSaveManager.LoadArmyLine();
				foreach (var dravavik in unitData.allSensos.Values)
				{
					if (armyLine.ContainsUnitClassId(dravavik.unitClass)) {
						return dravavik;
					}
				}

				Logger.Error("TODO: Could not find first dravavik to load in the garage, possibly the unitInventoryService or ArmyLineSaveManager isn't fully loaded yet!");
				return null;
			}
		}

		/// <summary>
		/// Keyed by unit model id; Init creates one entry per unit model, and the UNITDATA
		/// inventory callback sets each entry's itemVO later.
		/// </summary>
		public Dictionary<string, UnitInventoryUnitItemData> unitDataLookup { get; private set; }
		/// <summary>
		/// An entry may hold only an itemVO (owned), only product data (for sale), or both,
		/// depending on which callbacks have filled it.
		/// </summary>
		public Dictionary<string, UnitInventoryItemData> skinDataLookup { get; private set; }
		public UnitMaxStatsGlobal unitMaxStatsGlobal { get; private set; }

		/// <summary>
		/// Follows the order of unit_class in the sorting data; First throws if a listed class has
		/// no unit model, and a class with several models yields whichever comes first in
		/// allUnitModels.
		/// </summary>
		public List<ComponentedUnitModel> sortedUnits
		{
			get {
				var sortedData = new List<ComponentedUnitModel>();
				foreach (string unitClass in unitSorting.GetData().unit_class) {
					var entry = unitData.allUnitModels.Where(kv => unitClass.Equals(kv.Value.unitClass)).First();
					sortedData.Add(entry.Value);
				}
				return sortedData;
			}
		}

		/// <summary>
		/// Stays null until a sort with a two-item sort_filter runs, so the unsorted fallback is
		/// recomputed on every read.
		/// </summary>
		private List<string> _sortedSkinIds;
		public List<string> sortedSkinIds {
			get
			{
				if (_sortedSkinIds != null)
					return _sortedSkinIds;
				
				var sortData = unitSorting.GetData();
				if (sortData == null || sortData.sort_filter.Count != 2)
					return unitData.skinVisualLookup.Keys.ToList();

				// Working copy: each skin is removed once it is placed, so it is listed at most
				// once even if it matches several tags.
				var tmpLookup = new Dictionary<string, UnitInventoryItemData>(skinDataLookup);

				_sortedSkinIds = new List<string>();

				// Only this first-filter value fills the list; any other value caches an empty
				// list. Order is by unit (sortedUnits order), then tag (unit_skin order), then
				// skin key, e.g. unit A with tags [t1, t2] lists A's t1 skins, then A's t2 skins,
				// then any of unit B's.
				if (sortData.sort_filter[0] == "unit_class")
				{
					foreach (var unitModel in sortedUnits) {
						foreach (string tagId in sortData.unit_skin) {
							// Iterates the unchanged skinDataLookup keys, so removing entries from
							// tmpLookup inside the loop is allowed.
							foreach (string skinId in skinDataLookup.Keys) {
								if (tmpLookup.ContainsKey(skinId) && unitData.skinVisualLookup.ContainsKey(skinId)) {
									
									var skinData = tmpLookup[skinId];
									if (skinData.productVO != null && skinData.productVO.tag_ids.Contains(tagId)) {
										//check if same unitClass
										if (unitData.skinVisualLookup[skinId].Key.unitClass == unitModel.unitClass) {
											_sortedSkinIds.Add(skinId);
											tmpLookup.Remove(skinId);
											// Skips the itemVO check: skinData is still held after
											// its removal, so a skin tagged in both product and
											// item data would otherwise be added twice.
											continue;
										}
									}
									if (skinData.itemVO != null && skinData.itemVO.tag_ids.Contains(tagId)) {
										//check if same unitClass
										if (unitData.skinVisualLookup[skinId].Key.unitClass == unitModel.unitClass) {
											_sortedSkinIds.Add(skinId);
											tmpLookup.Remove(skinId);
										}
									}

								}
							}
						}
					}
				}

				return _sortedSkinIds;
			}
		}

		/// <summary>
		/// The lookups are created before the requests are sent because the callbacks write into
		/// them.
		/// </summary>
		public void Init()
		{
			inventoryUpdatedSignal.AddListener(OnInventoryUpdated);

			unitDataLookup = new Dictionary<string, UnitInventoryUnitItemData>();
			skinDataLookup = new Dictionary<string, UnitInventoryItemData>();
			CacheUnitItems();
			CacheUnitSkinItems();

			CalculateGlobalMaxStats();
		}

		/// <summary>
		/// Maxima come only from upgrade level 5 non-building units; damage is the largest over
		/// every attack component of those units, and loot funds come from each unit's dropped loot
		/// entry.
		/// </summary>
		private void CalculateGlobalMaxStats() {
			var units = unitData.allUnitModels.Values.Where(u => u.upgrade_level == 5 && !u.unitModel.isBuilding).ToList();
			var maxHp = units.Max(u => u.unitModel.hpMax);
			var maxDmg = (from u in units from c in u.GetAttackComponents() select c.damage).Max();
			var maxArmor = units.Max(u => u.unitModel.armor);
			var maxMovePoints = units.Max(u => u.unitModel.movePoints);
			var maxPointValue = units.Max(u => u.unitModel.pointValue);
			var maxHireCost = units.Max(u => u.unitModel.deployCost);
			var maxLootFunds = units.Max(u => lootData[u.unitModel.droppedLootId].funds);

			unitMaxStatsGlobal = new UnitMaxStatsGlobal(maxHp, maxDmg, maxArmor, maxMovePoints, maxPointValue, maxHireCost, maxLootFunds);
		}

		private void CacheUnitItems() {
			unitDataLookup = new Dictionary<string, UnitInventoryUnitItemData>();
			foreach (var kv in unitData.allUnitModels) {
				// The entry must exist before the inventory request so OnInventoryUnitsReceived
				// can index it by template_id; Add throws on a repeated id.
				unitDataLookup.Add(kv.Value.id, new UnitInventoryUnitItemData(kv.Value.id, upgradeData[kv.Value.id]));
			}
			inventoryService.RequestInventory(InventoryCategory.UNITDATA, OnInventoryUnitsReceived);
		}

		/// <summary>
		/// Any inventory update re-requests only the skin category; unit item data is requested
		/// once, from Init.
		/// </summary>
		private void OnInventoryUpdated(List<ItemVO> items) {
			inventoryService.RequestInventory(InventoryCategory.UNITSKIN, OnInventoryUnitSkinsReceived);
		}

		private void OnInventoryUnitsReceived(List<ItemVO> inventory, bool success) {
			Debug.Log("OnInventoryUnitsReceived: \n" + string.Join("\n", inventory.Select(p => p.ToString()).ToArray()));

			foreach (var unitItem in inventory) {
				// The indexer throws if an item's template_id has no entry created by
				// CacheUnitItems.
				unitDataLookup[unitItem.template_id].itemVO = unitItem;
			}
		}

		private void CacheUnitSkinItems()
		{
			// The two requests run independently; their callbacks fill different fields of the
			// same skin entries.
			inventoryService.RequestInventory(InventoryCategory.UNITSKIN, OnInventoryUnitSkinsReceived);
			productService.RequestProductEntries(null, "shop_skin", OnSkinProductEntriesReceived);
		}

		private void OnInventoryUnitSkinsReceived(List<ItemVO> inventory, bool success) {
			Debug.Log("OnInventoryUnitSkinsReceived: \n" + string.Join("\n", inventory.Select(p => p.ToString()).ToArray()));

			foreach (var skinItem in inventory) {
				// Items without a template_id cannot be keyed, so they are skipped.
				if (skinItem.template_id == null)
					continue;
				
				if (!skinDataLookup.ContainsKey(skinItem.template_id)) {
					skinDataLookup.Add(skinItem.template_id, new UnitInventoryItemData());
				}

				skinDataLookup[skinItem.template_id].itemVO = skinItem;
			}

			// Reapplies the skin saved in the army line to each army unit model; a null or empty
			// saved id leaves the model's current selectedSkinId in place.
			var armyLine = armyLineSaveManager.LoadArmyLine();
			foreach(var unitData in unitData.allArmyUnits.Values) {
				string unitSkinId;
				armyLine.GetUnitSkinIdForUnitClassId(unitData.unitClass, out unitSkinId);
				if (!string.IsNullOrEmpty(unitSkinId))
				{
					unitData.selectedSkinId = unitSkinId;
				}

				Logger.Log("UnitModel: " + unitData.name +
							" - Unit Skin: " + unitData.selectedSkinId, GameLoggerLevel.UNIT_INVENTORY);
			}
		}

		private void OnSkinProductEntriesReceived(GetProductEntryResponseVO productResponse, bool success) {
			if (success) {
				Debug.Log("OnSkinProductEntriesReceived: \n" + string.Join("\n", productResponse.items.Select(p => p.ToString()).ToArray()));

				foreach (var productEntry in productResponse.items) {
					// Only the first product record of each entry is used; First throws if an
					// entry has none.
					var product = productEntry.product_records.First();
					var products = productCatalogData.GetData().keyedItems;
					// Product ids missing from the catalog are logged and skipped, which leaves
					// any existing skin entry unchanged.
					if (!products.ContainsKey(product.id)) {
						Logger.Error(string.Format("Could not find product with id '{0}'", product.id));
						continue;
					}
					var unit = products[product.id];

					if (!skinDataLookup.ContainsKey(product.id)) {
						skinDataLookup.Add(product.id, new UnitInventoryItemData());
					}

					skinDataLookup[product.id].productEntryVO = productEntry;
					skinDataLookup[product.id].productVO = unit;
				}
			} else {
				Logger.Error("OnSkinProductEntriesReceived FAILED");
			}
		}

		/// <summary>
		/// Maps each class in the deploy component's build_unit_class_ids, in that order, to one
		/// new model per visual of every matching upgrade level 0 model. Example: a building
		/// deploying [A, B], where A has three visuals and B has no level 0 model, gives {A: three
		/// models}, and B gets no key.
		/// </summary>
		public Dictionary<string, List<ComponentedUnitModel>> FilterAndSortUnitsByBuilding(string buildingType, List<ComponentedUnitModel> unitModels){
			AttachmentVO attachment = attachmentData[buildingType];
			// Picks the first component in the building's attachment whose type is DEPLOY.
			string deployCompId = attachment.component_list.Find((comp)=>{

				return componentData[comp].type == ComponentType.DEPLOY.id;
			});
			DeployComponentVO deployComp =(DeployComponentVO)componentData[deployCompId];
			Dictionary<string, List<ComponentedUnitModel>> unitDictionary = new Dictionary<string, List<ComponentedUnitModel>>();
			for(int i = 0; i < deployComp.build_unit_class_ids.Count; i++){
				string unitClassId = deployComp.build_unit_class_ids[i];
				for(int j = 0; j< unitModels.Count; j++){
					ComponentedUnitModel unitModel = unitModels[j];

					if(unitModel.upgrade_level == 0 && unitModel.unitClass == unitClassId){
						// Adds a model of the unit once per visual, each with that visual's selectedSkinId.
						foreach (var skin in unitModel.vo.visual_ids) {
							ComponentedUnitModel skinModel = unitFactory.CreateComponentedUnit(unitModel.vo);
							skinModel.selectedSkinId = skin.Key;
							if(!unitDictionary.ContainsKey(unitClassId))
								unitDictionary.Add(unitClassId, new List<ComponentedUnitModel>());
							
							unitDictionary[unitClassId].Add(skinModel);
						}
					}
				}
			}
			return unitDictionary;
		}

		/// <summary>
		/// Saves the choice to the army line first, then sets it on the unit model that owns the
		/// skin through skinVisualLookup, then dispatches the signal; the lookup throws for an
		/// unknown skin id after the save has already happened.
		/// </summary>
		public void SetSelectedSkin(string selectedSkinId) {
			var armyline = armyLineSaveManager.LoadArmyLine();
			armyline.AddUnitSkinId(selectedSkinId);
			armyLineSaveManager.SaveArmyLine(armyline);
			unitData.skinVisualLookup[selectedSkinId].Key.selectedSkinId = selectedSkinId;
			unitInventorySkinSelectedSignal.Dispatch(selectedSkinId);
		}

		/// <summary>
		/// Ownership means an inventory itemVO is present; entries that hold only product data do
		/// not count.
		/// </summary>
		public bool OwnsAnySkins(ComponentedUnitVO unit) {
			foreach (var skinVisualId in unit.visual_ids.Keys) {
				if (skinDataLookup.ContainsKey(skinVisualId) && skinDataLookup[skinVisualId].itemVO != null) {
					return true;
				}
			}
			return false;
		}
	}
}
