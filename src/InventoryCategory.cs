/*
 * Defines a fixed set of named inventory categories as static singletons and keeps a shared
 * registry of every category object that is constructed. Each InventoryCategoryBase constructor
 * appends itself to InventoryCategory.inventoryCategories and creates that list on first use. The
 * static fields therefore fill the registry in declaration order when the class initializes, and
 * any category built elsewhere joins the same list. GetAllTagsExceptCurrency reads that registry
 * and returns the ids of all registered categories except the currency-balance one.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public static class InventoryCategory
	{
		/// <summary>
		/// Only the InventoryCategoryBase constructor fills this list. It has no initializer, so it
		/// stays null until the first category is built. After that it holds one entry per
		/// constructed instance, with duplicate ids kept as separate entries.
		/// </summary>
		public static List<InventoryCategoryBase> inventoryCategories;
		//Do not add new static properties here!!! This class needs to be strictly old static properties (Legacy categories),
		//The new categories needs to be created by calling the InventoryCategoryService and adding a category matching the new group
		public static readonly InventoryCategoryBase ATTACHMENT = new InventoryCategoryBase ("attachment");
		public static readonly InventoryCategoryBase UNIT = new InventoryCategoryBase ("unit");
		public static readonly InventoryCategoryBase UPGRADE = new InventoryCategoryBase ("upgrade");
		public static readonly InventoryCategoryBase GACHA = new InventoryCategoryBase ("gacha");
		public static readonly InventoryCategoryBase CURRENCY = new InventoryCategoryBase ("currency-balance");
		public static readonly InventoryCategoryBase FUSION_TXN = new InventoryCategoryBase ("fusion_txn");
		public static readonly InventoryCategoryBase CEO_BAY = new InventoryCategoryBase ("ceo_bay");
		public static readonly InventoryCategoryBase QUEST_MANAGER = new InventoryCategoryBase ("quest_manager");
		public static readonly InventoryCategoryBase QUEST_TYPE_LOGIN = new InventoryCategoryBase ("quest_type_login");
		public static readonly InventoryCategoryBase QUEST_TYPE_DAILY = new InventoryCategoryBase ("quest_type_daily");
		public static readonly InventoryCategoryBase ARMY_LINE = new InventoryCategoryBase ("army_line");
		public static readonly InventoryCategoryBase ALLIANCE = new InventoryCategoryBase ("alliance");
		public static readonly InventoryCategoryBase KEYCARD = new InventoryCategoryBase ("keycard");
		/// <summary>
		/// Uses the two-argument constructor, which registers the category exactly like the others
		/// and then sets replacesCache to true. Categories built with the one-argument constructor
		/// keep false.
		/// </summary>
		public static readonly InventoryCategoryBase FEATURES = new InventoryCategoryBase("features", true); //will replace old cache.
		public static readonly InventoryCategoryBase FEATURE_ACKNOWLEDGEMENT = new InventoryCategoryBase("feature_acknowledgement", true); //will replace old cache.
		public static readonly InventoryCategoryBase NAME_TURBO_USERNAME = new InventoryCategoryBase("name_turbo_username", true); //will replace old cache.
		public static readonly InventoryCategoryBase DRAVAVIK = new InventoryCategoryBase ("dravavik");
		public static readonly InventoryCategoryBase UNITDATA = new InventoryCategoryBase ("unit_data");
		public static readonly InventoryCategoryBase UNITSKIN = new InventoryCategoryBase ("unit_skin");
		public static readonly InventoryCategoryBase UNITSENSODATA = new InventoryCategoryBase ("unit_dravavik_data");
		public static readonly InventoryCategoryBase UNITSENSOSKIN = new InventoryCategoryBase ("unit_dravavik_skin");

		public static readonly InventoryCategoryBase BUILDINGDATA = new InventoryCategoryBase ("building_data");
		public static readonly InventoryCategoryBase BUILDINGSKIN = new InventoryCategoryBase ("building_skin");
		public static readonly InventoryCategoryBase CURRENCY_ACCELERATOR = new InventoryCategoryBase ("currency_accelerator");
		public static readonly InventoryCategoryBase CURRENCY_BOOSTER_ITEM = new InventoryCategoryBase ("currency_booster_item");
		public static readonly InventoryCategoryBase XP_BUILDING = new InventoryCategoryBase ("xp_building");

		public static readonly InventoryCategoryBase CURRENCY_BASE_MATCHTURN = new InventoryCategoryBase ("currency_base_matchturn");
		public static readonly InventoryCategoryBase CURRENCY_BOOST_BUYNOW_MATCHTURN = new InventoryCategoryBase ("currency_boost_buynow_matchturn");
		public static readonly InventoryCategoryBase CURRENCY_BOOST_BUYNOW_PRACTICEMATCH = new InventoryCategoryBase ("currency_boost_buynow_practicematch");
		public static readonly InventoryCategoryBase CURRENCY_BOOST_BUYNOW_SKIRMISHMATCH = new InventoryCategoryBase ("currency_boost_buynow_skirmishmatch");
		public static readonly InventoryCategoryBase CURRENCY_BOOST_BUYNOW_PVPMATCHEND = new InventoryCategoryBase ("currency_boost_buynow_pvpmatchend");

		public static readonly InventoryCategoryBase CURRENCY_SOFT = new InventoryCategoryBase ("currency_soft");
		public static readonly InventoryCategoryBase CURRENCY_HARD = new InventoryCategoryBase ("currency_hard");

		public static readonly InventoryCategoryBase BASE_REWARD = new InventoryCategoryBase ("base_reward");
		public static readonly InventoryCategoryBase BOOST_REWARD = new InventoryCategoryBase ("boost_reward");

		public static readonly InventoryCategoryBase NEWS_ITEM = new InventoryCategoryBase ("news_item");

		/// <summary>
		/// CURRENCYSOFT and CURRENCYHARD carry the same ids as CURRENCY_SOFT and CURRENCY_HARD.
		/// Each construction registers separately, so the registry holds "currency_soft" and
		/// "currency_hard" twice each, as distinct objects.
		/// </summary>
		public static readonly InventoryCategoryBase CURRENCYSOFT = new InventoryCategoryBase ("currency_soft");
		public static readonly InventoryCategoryBase CURRENCYHARD = new InventoryCategoryBase ("currency_hard");

		/// <summary>
		/// Copies each registered id in registry order. List.Remove then deletes only the first
		/// entry equal to the CURRENCY id, "currency-balance". Ids registered more than once, such
		/// as "currency_soft", appear once per registration, and categories created outside this
		/// class are included as well. Reading inventoryCategories triggers this class's static
		/// initialization first, so the legacy categories above are always in the list.
		/// </summary>
		public static List<string> GetAllTagsExceptCurrency() {
			List<string> allTags = new List<string> ();
			foreach (InventoryCategoryBase categoryBase in inventoryCategories) {
				allTags.Add (categoryBase.id);
			}
			allTags.Remove (CURRENCY.id);
			return allTags;
		}
	}

	public class InventoryCategoryBase
	{
		/// <summary>
		/// The setters are protected, so only this class and its subclasses can change id or
		/// replacesCache after construction.
		/// </summary>
		public string id { get; protected set; }
		public bool replacesCache { get; protected set; }
		public InventoryCategoryBase (string id)
		{
			// The registry is created here lazily because this constructor first runs during
			// InventoryCategory's own static initialization, while the list field is still null.
			if (InventoryCategory.inventoryCategories == null) InventoryCategory.inventoryCategories = new List<InventoryCategoryBase> ();
			this.id = id;
			replacesCache = false;
			InventoryCategory.inventoryCategories.Add (this);
		}
		/// <summary>
		/// Chains to the one-argument constructor so the category is registered exactly once. It
		/// then overwrites the false that constructor set with the given flag.
		/// </summary>
		public InventoryCategoryBase(string id, bool replaceCache) : this(id) {
			replacesCache = replaceCache;
		}
	}
}
