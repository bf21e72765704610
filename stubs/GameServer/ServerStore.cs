// A plain stand-in of the game's server: its in-memory store of players, items, matches and shop
// entries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Players by id, by session token and by login identity; matches by id; the shop's product
	/// entries. Currencies are balances, shown to the client as items tagged with the currency id.
	/// Callers hold the store's lock.
	/// </summary>
	public class ServerStore
	{
		/// <summary>The boost in percent of a bought currency accelerator: the shop's boost page shows 50 %.</summary>
		public const string ACCELERATOR_PERCENT = "50";
		/// <summary>
		/// A new account's balances, as a game's server grants a starting purse: enough for an upgrade, a skin, a
		/// capsule and a boost, not for the large packs (45 hard currency).
		/// </summary>
		public const long STARTING_SOFT = 500, STARTING_HARD = 30;
		private static readonly string[] STARTER_ITEMS = { "unit_grunt_0", "unit_tank_0", "unit_dravavik_charge_0", "building_hq_0", "building_barracks_0", "building_factory_0", "building_airport_0", "building_seaport_0", "grunt_military", "tank_military", "dravavik_charge" };

		public readonly List<ServerPlayer> players = new List<ServerPlayer>();
		public readonly Dictionary<string, MatchVO> matches = new Dictionary<string, MatchVO>();
		public readonly Dictionary<string, FusionTransactionVO> fusions = new Dictionary<string, FusionTransactionVO>();

		/// <summary>
		/// Match queue to the player waiting in it for an opponent.
		/// </summary>
		public readonly Dictionary<string, ServerPlayer> matchmakerQueues = new Dictionary<string, ServerPlayer>();

		public readonly List<ProductEntryVO> productEntries;

		private readonly DesignData designData;

		public ServerStore(DesignData designData)
		{
			this.designData = designData;
			using (Stream stream = typeof(ServerStore).Assembly.GetManifestResourceStream("product-entries.json"))
			using (StreamReader reader = new StreamReader(stream))
			{
				productEntries = JsonConvert.DeserializeObject<ProductEntryListVO>(reader.ReadToEnd()).items;
			}
		}

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public static string NewId()
		{
			return Guid.NewGuid().ToString("N");
		}

		public ServerPlayer PlayerById(string id)
		{
			return players.FirstOrDefault(player => player.id == id);
		}

		public ServerPlayer PlayerByToken(string token)
		{
			return players.FirstOrDefault(player => player.sessionToken == token);
		}

		public ServerPlayer PlayerByIdentity(string identity)
		{
			return players.FirstOrDefault(player => player.identities.Contains(identity));
		}

		public ServerPlayer CreatePlayer(string name)
		{
			ServerPlayer player = new ServerPlayer();
			player.id = NewId();
			player.name = string.IsNullOrEmpty(name) ? "Player " + (players.Count + 1) : name;
			player.level = designData.LevelForXP(0);
			UnlockFeatures(player);
			// A new account starts with its army line, without data: the client fills in its default
			// line (ArmyLineSaveManager) before the garage and the skins read it.
			CreateItem(player, "army_line_basic", new List<string>() { "army_line" }, 1, null);
			// And its name item, without a name: the name screen saves the typed name on it.
			CreateItem(player, "name_turbo_username", new List<string>() { "name_turbo_username" }, 1, null);
			// It owns the level 0 of each unit and building and each unit's default skin: their upgrades
			// cost nothing and need nothing, and the client grants none of them. The HQ comes first, so
			// the units it deploys count as the HQ's.
			foreach (string starter in STARTER_ITEMS)
			{
				CreateItem(player, starter, new List<string>(), 1, null);
			}
			// And the day's quests (data: the QuestVO), shown to the player already: a daily quest that the daily
			// login reward fulfils, one that a win does, and the daily login reward, its three prizes in
			// reward_records, all three for a price.
			List<string> dailyTags = new List<string>() { "quest_type_daily", "quest_viewed" };
			CreateItem(player, "quest_daily_login", dailyTags, 1, "{\"state\":\"quest_state_ready\",\"progress_goals\":{\"login_reward\":1},\"progress_tracked\":{\"login_reward\":0},\"reward_records\":[[{\"id\":\"currency_hard\",\"quantity\":20}]]}");
			CreateItem(player, "quest_daily_win", dailyTags, 1, "{\"state\":\"quest_state_ready\",\"progress_goals\":{\"match_won\":1},\"progress_tracked\":{\"match_won\":0},\"reward_records\":[[{\"id\":\"currency_soft\",\"quantity\":100}]]}");
			CreateItem(player, "quest_login_day", new List<string>() { "quest_type_login" }, 1, "{\"state\":\"quest_state_ready\",\"reward_records\":[[{\"id\":\"currency_soft\",\"quantity\":50}],[{\"id\":\"currency_soft\",\"quantity\":150}],[{\"id\":\"currency_hard\",\"quantity\":5}]],\"price\":{\"currency_hard\":10}}");
			player.balances[InventoryCategory.CURRENCY_SOFT.id] = STARTING_SOFT;
			player.balances[InventoryCategory.CURRENCY_HARD.id] = STARTING_HARD;
			players.Add(player);
			return player;
		}

		#region Currencies
		/// <summary>
		/// The currency a tag or product id stands for ("currency_soft", "soft_currency_small" ...),
		/// or null.
		/// </summary>
		public static string CurrencyOf(string tagOrProductId)
		{
			if (tagOrProductId == null)
			{
				return null;
			}
			if (tagOrProductId == InventoryCategory.CURRENCY_SOFT.id || tagOrProductId.StartsWith(CurrencyType.PRODUCT_PREFIX_CURRENCY_SOFT))
			{
				return InventoryCategory.CURRENCY_SOFT.id;
			}
			if (tagOrProductId == InventoryCategory.CURRENCY_HARD.id || tagOrProductId.StartsWith(CurrencyType.PRODUCT_PREFIX_CURRENCY_HARD))
			{
				return InventoryCategory.CURRENCY_HARD.id;
			}
			return null;
		}

		/// <summary>
		/// Both balances, as UpdateBalanceCommand reads them: the first tag names the currency and
		/// the quantity is the amount held.
		/// </summary>
		public List<ItemVO> CurrencyBalance(ServerPlayer player)
		{
			return new List<ItemVO>()
			{
				CurrencyItem(player, InventoryCategory.CURRENCY_SOFT.id, player.Balance(InventoryCategory.CURRENCY_SOFT.id)),
				CurrencyItem(player, InventoryCategory.CURRENCY_HARD.id, player.Balance(InventoryCategory.CURRENCY_HARD.id))
			};
		}

		public ItemVO CurrencyItem(ServerPlayer player, string currency, long quantity)
		{
			ItemVO item = new ItemVO();
			item.item_id = player.id + "-" + currency;
			item.template_id = currency;
			item.tag_ids = new List<string>() { currency };
			item.quantity = quantity;
			item.date_created = Now();
			item.date_updated = item.date_created;
			return item;
		}

		/// <summary>
		/// Checks a payment against what the player holds and takes it. Only soft and hard currency
		/// can be paid here: a store receipt, a dev receipt or real money is not, and answers
		/// "payment_unpaid". Returns null when paid, else the return code.
		/// </summary>
		public string Pay(ServerPlayer player, Dictionary<string, long> payment)
		{
			foreach (KeyValuePair<string, long> pair in payment)
			{
				string currency = CurrencyOf(pair.Key);
				if (currency == null || currency != pair.Key)
				{
					return "payment_unpaid";
				}
				if (pair.Value < 0)
				{
					return "invalid_payment";
				}
				if (player.Balance(currency) < pair.Value)
				{
					return "insufficient_funds";
				}
			}
			foreach (KeyValuePair<string, long> pair in payment)
			{
				player.balances[pair.Key] = player.Balance(pair.Key) - pair.Value;
			}
			return null;
		}

		/// <summary>
		/// A payment as sent (amounts as text) read as amounts.
		/// </summary>
		public static Dictionary<string, long> Amounts(Dictionary<string, string> payment)
		{
			Dictionary<string, long> amounts = new Dictionary<string, long>();
			foreach (KeyValuePair<string, string> pair in payment)
			{
				long amount;
				// A receipt is no number: it stays in the payment with 0, and Pay answers it unpaid.
				amounts[pair.Key] = long.TryParse(pair.Value, out amount) ? amount : 0;
			}
			return amounts;
		}
		#endregion

		#region Items
		public ItemVO FindItem(ServerPlayer player, string itemId)
		{
			return player.items.FirstOrDefault(item => item.item_id == itemId);
		}

		/// <summary>
		/// A template from the product catalog brings the catalog's tags along with the given ones.
		/// Without a template the first tag stands as the template, since every item has one.
		/// </summary>
		public ItemVO CreateItem(ServerPlayer player, string templateId, List<string> tagIds, long quantity, string data)
		{
			ItemVO item = new ItemVO();
			item.item_id = NewId();
			item.template_id = !string.IsNullOrEmpty(templateId) ? templateId : (tagIds.Count > 0 ? tagIds[0] : "item");
			item.tag_ids = new List<string>(tagIds);
			foreach (string tag in designData.ProductTags(item.template_id))
			{
				if (!item.tag_ids.Contains(tag))
				{
					item.tag_ids.Add(tag);
				}
			}
			item.quantity = quantity;
			item.data = data;
			item.date_created = Now();
			item.date_updated = item.date_created;
			player.items.Add(item);
			return item;
		}

		/// <summary>
		/// The "features" item holds as tags the feature unlock tags of the levels the player has
		/// reached, which FeatureLockMediator unlocks a button by; made on first use.
		/// </summary>
		public void UnlockFeatures(ServerPlayer player)
		{
			string featuresTag = InventoryCategory.FEATURES.id;
			ItemVO features = player.items.FirstOrDefault(item => item.tag_ids.Contains(featuresTag)) ?? CreateItem(player, featuresTag, new List<string>() { featuresTag }, 1, null);
			features.tag_ids.AddRange(designData.LevelFeatures(player.level).Except(features.tag_ids).ToList());
			features.date_updated = Now();
		}

		/// <summary>
		/// Grants a product: a currency product adds to the balance and gives back the currency item
		/// with the amount added; any other product becomes an inventory item of that template.
		/// </summary>
		public ItemVO Grant(ServerPlayer player, string productId, long quantity)
		{
			string currency = CurrencyOf(productId);
			if (currency != null)
			{
				player.balances[currency] = player.Balance(currency) + quantity;
				return CurrencyItem(player, currency, quantity);
			}
			// A currency accelerator carries its boost, which AcceleratorService reads once it is activated.
			string data = designData.ProductTags(productId).Contains(InventoryCategory.CURRENCY_ACCELERATOR.id) ? ACCELERATOR_PERCENT : null;
			return CreateItem(player, productId, new List<string>(), quantity, data);
		}

		/// <summary>Grants a product entry's products, each record's quantity times the count.</summary>
		public List<ItemVO> GrantEntry(ServerPlayer player, ProductEntryVO entry, long count)
		{
			return entry.product_records.Select(record => Grant(player, record.id, record.quantity * count)).ToList();
		}
		#endregion
	}
}
