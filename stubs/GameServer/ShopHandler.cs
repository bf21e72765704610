// A plain stand-in of the game's server: the shop methods (getproductentry, purchase, gacha, upgrade,
// fusionstart, fusioncomplete).
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Sells the store's product entries at their prices. Soft and hard currency are paid from the
	/// player's balance; a store receipt, a dev receipt or real money is never taken here, so such a
	/// purchase answers unpaid.
	/// </summary>
	public class ShopHandler
	{
		public const string RECEIPT_PREFIX = "receipt-";

		private static readonly Random random = new Random();

		private readonly ServerStore store;
		private readonly DesignData designData;

		public ShopHandler(ServerStore store, DesignData designData)
		{
			this.store = store;
			this.designData = designData;
		}

		/// <summary>
		/// Entries by id, else by tag (an entry with any of them), else all.
		/// </summary>
		public NetworkResponseVO GetProductEntry(ServerRequest request, ServerPlayer player)
		{
			List<string> ids = request.Strings("product_entry_ids");
			List<string> tags = request.Strings("tag_ids");
			GetProductEntryResponseVO response = new GetProductEntryResponseVO();
			if (ids.Count > 0)
			{
				response.items = store.productEntries.Where(entry => ids.Contains(entry.id)).ToList();
			}
			else if (tags.Count > 0)
			{
				response.items = store.productEntries.Where(entry => entry.tag_ids.Any(tags.Contains)).ToList();
			}
			else
			{
				response.items = store.productEntries.ToList();
			}
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// Charges the entry's price times the quantity and grants its product records as many
		/// times. The payment offered must name the entry's price.
		/// </summary>
		public NetworkResponseVO Purchase(ServerRequest request, ServerPlayer player)
		{
			string entryId = request.String("shop_entry_id");
			ProductEntryVO entry = store.productEntries.FirstOrDefault(e => e.id == entryId);
			if (entry == null)
			{
				return ServerRequest.Fail(new PurchaseResponseVO(), "product_entry_not_found", "No product entry " + entryId);
			}

			Dictionary<string, string> offered = request.Dictionary("payment");
			if (offered.Keys.Any(key => key.StartsWith(RECEIPT_PREFIX)))
			{
				return ServerRequest.Fail(new PurchaseResponseVO(), "payment_unpaid", "The receipt was not paid");
			}

			long quantity = Math.Max(1, request.Long("quantity"));
			Dictionary<string, long> due = entry.price.ToDictionary(pair => pair.Key, pair => pair.Value * quantity);
			Dictionary<string, long> amounts = ServerStore.Amounts(offered);
			foreach (KeyValuePair<string, long> pair in due)
			{
				long amount;
				if (!amounts.TryGetValue(pair.Key, out amount) || amount < pair.Value)
				{
					return ServerRequest.Fail(new PurchaseResponseVO(), "price_mismatch", entryId + " costs " + pair.Value + " " + pair.Key);
				}
			}
			string unpaid = store.Pay(player, due);
			if (unpaid != null)
			{
				return ServerRequest.Fail(new PurchaseResponseVO(), unpaid, "Purchase of " + entryId + " not paid");
			}

			PurchaseResponseVO response = new PurchaseResponseVO();
			response.inventory_items = store.GrantEntry(player, entry, quantity);
			response.updated_inventory_items = new List<ItemVO>();
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// Opens one gacha item: its template's "gacha" data draws reward_quantity rewards by
		/// weight; the item's quantity goes down by one, and it goes at 0.
		/// </summary>
		public NetworkResponseVO Gacha(ServerRequest request, ServerPlayer player)
		{
			ItemVO gachaItem = store.FindItem(player, request.String("item_id"));
			if (gachaItem == null)
			{
				return ServerRequest.Fail(new GachaResponseVO(), "item_not_found", "No item " + request.String("item_id"));
			}
			List<GachaVO> gachas = designData.Load<List<GachaVO>>("gacha");
			GachaVO gacha = gachas == null ? null : gachas.FirstOrDefault(g => g.id == gachaItem.template_id);
			if (gacha == null || gacha.valid_rewards == null || gacha.valid_rewards.Sum(reward => reward.weight) <= 0)
			{
				return ServerRequest.Fail(new GachaResponseVO(), "gacha_not_found", "No gacha data for " + gachaItem.template_id);
			}

			GachaResponseVO response = new GachaResponseVO();
			response.inventory_items = new List<ItemVO>();
			for (int i = 0; i < Math.Max(1, gacha.reward_quantity); i++)
			{
				response.inventory_items.Add(store.Grant(player, Draw(gacha.valid_rewards), 1));
			}
			gachaItem.quantity--;
			gachaItem.date_updated = ServerStore.Now();
			if (gachaItem.quantity <= 0)
			{
				player.items.Remove(gachaItem);
			}
			response.updated_inventory_items = new List<ItemVO>() { gachaItem };
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// The "upgrade" data of upgrade_id: its prerequisite products must be owned; its input tag
		/// records are taken, currencies from the balance and other tags from the items bearing
		/// them. Grants an item of the upgrade's template.
		/// </summary>
		public NetworkResponseVO Upgrade(ServerRequest request, ServerPlayer player)
		{
			string upgradeId = request.String("upgrade_id");
			UpgradeVO upgrade = designData.Upgrade(upgradeId);
			if (upgrade == null)
			{
				return ServerRequest.Fail(new UpgradeResponseVO(), "upgrade_not_found", "No upgrade " + upgradeId);
			}

			foreach (UpgradePrerequisiteProductVO prerequisite in upgrade.prerequisite_product_records ?? new List<UpgradePrerequisiteProductVO>())
			{
				if (player.items.Where(item => item.template_id == prerequisite.id).Sum(item => item.quantity) < prerequisite.quantity)
				{
					return ServerRequest.Fail(new UpgradeResponseVO(), "prerequisite_missing", upgradeId + " needs " + prerequisite.quantity + " " + prerequisite.id);
				}
			}

			Dictionary<string, long> currencies = new Dictionary<string, long>();
			Dictionary<string, int> inputs = upgrade.input_tag_records ?? new Dictionary<string, int>();
			foreach (KeyValuePair<string, int> input in inputs)
			{
				if (ServerStore.CurrencyOf(input.Key) == input.Key)
				{
					currencies[input.Key] = input.Value;
				}
				else if (player.items.Where(item => item.tag_ids.Contains(input.Key)).Sum(item => item.quantity) < input.Value)
				{
					return ServerRequest.Fail(new UpgradeResponseVO(), "insufficient_items", upgradeId + " needs " + input.Value + " " + input.Key);
				}
			}
			string unpaid = store.Pay(player, currencies);
			if (unpaid != null)
			{
				return ServerRequest.Fail(new UpgradeResponseVO(), unpaid, "Upgrade " + upgradeId + " not paid");
			}

			UpgradeResponseVO response = new UpgradeResponseVO();
			response.updated_inventory_items = new List<ItemVO>();
			response.deleted_inventory_items = new List<ItemVO>();
			foreach (KeyValuePair<string, int> input in inputs.Where(pair => !currencies.ContainsKey(pair.Key)))
			{
				long left = input.Value;
				foreach (ItemVO item in player.items.Where(item => item.tag_ids.Contains(input.Key)).ToList())
				{
					long taken = Math.Min(left, item.quantity);
					item.quantity -= taken;
					left -= taken;
					if (item.quantity <= 0)
					{
						player.items.Remove(item);
						response.deleted_inventory_items.Add(item);
					}
					else if (taken > 0)
					{
						response.updated_inventory_items.Add(item);
					}
				}
			}
			response.items = new List<ItemVO>() { store.CreateItem(player, upgradeId, new List<string>(), 1, null) };
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// Opens a fusion transaction on a target item with input items, paying its payment. The
		/// output is one of the templates of the target and inputs; a redo costs the same payment.
		/// </summary>
		public NetworkResponseVO FusionStart(ServerRequest request, ServerPlayer player)
		{
			// A research fusion names no target (only a development one does): its inputs alone are fused.
			string targetId = request.String("target_item_id");
			ItemVO target = targetId == null ? null : store.FindItem(player, targetId);
			List<string> inputIds = request.Strings("input_item_ids");
			if ((targetId != null && target == null) || (target == null && inputIds.Count == 0) || inputIds.Any(id => store.FindItem(player, id) == null))
			{
				return ServerRequest.Fail(new FusionResponseVO(), "item_not_found", "Target or input items not owned");
			}
			Dictionary<string, long> payment = Amounts(request.Object<Dictionary<string, int>>("payment"));
			string unpaid = store.Pay(player, payment);
			if (unpaid != null)
			{
				return ServerRequest.Fail(new FusionResponseVO(), unpaid, "Fusion not paid");
			}

			FusionTransactionVO fusion = new FusionTransactionVO();
			fusion.fusion_txn_id = ServerStore.NewId();
			fusion.fusion_type = request.String("fusion_type");
			fusion.status = request.String("action");
			fusion.target_item_id = targetId;
			fusion.input_item_ids = inputIds;
			fusion.payment = payment.ToDictionary(pair => pair.Key, pair => (int)pair.Value);
			fusion.redo_price = fusion.payment;
			fusion.possible_output_template_ids = new[] { targetId }.Where(id => id != null).Concat(inputIds).Select(id => store.FindItem(player, id).template_id).Distinct().ToList();
			fusion.output_template_id = fusion.possible_output_template_ids[0];
			fusion.output_items = new List<ItemVO>();
			store.fusions[fusion.fusion_txn_id] = fusion;

			FusionResponseVO response = new FusionResponseVO();
			response.fusion_txn = fusion;
			response.updated_inventory_items = new List<ItemVO>();
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// "accept" takes the input items and gives the output item; "redo" pays the redo price for
		/// the next possible output; "preview" and "execute" only set the status.
		/// </summary>
		public NetworkResponseVO FusionComplete(ServerRequest request, ServerPlayer player)
		{
			FusionTransactionVO fusion;
			if (!store.fusions.TryGetValue(request.String("fusion_txn_id") ?? string.Empty, out fusion) || (fusion.target_item_id != null && store.FindItem(player, fusion.target_item_id) == null))
			{
				return ServerRequest.Fail(new FusionResponseVO(), "fusion_not_found", "No fusion " + request.String("fusion_txn_id"));
			}

			string action = request.String("action");
			FusionResponseVO response = new FusionResponseVO();
			response.updated_inventory_items = new List<ItemVO>();
			if (action == FusionTransactionAction.ACCEPT.id)
			{
				foreach (string id in fusion.input_item_ids)
				{
					player.items.Remove(store.FindItem(player, id));
				}
				ItemVO output = store.CreateItem(player, fusion.output_template_id, new List<string>(), 1, null);
				fusion.output_items = new List<ItemVO>() { output };
				response.updated_inventory_items.Add(output);
				store.fusions.Remove(fusion.fusion_txn_id);
			}
			else if (action == FusionTransactionAction.REDO.id)
			{
				string unpaid = store.Pay(player, Amounts(fusion.redo_price));
				if (unpaid != null)
				{
					return ServerRequest.Fail(new FusionResponseVO(), unpaid, "Redo not paid");
				}
				int next = (fusion.possible_output_template_ids.IndexOf(fusion.output_template_id) + 1) % fusion.possible_output_template_ids.Count;
				fusion.output_template_id = fusion.possible_output_template_ids[next];
			}
			else if (FusionTransactionAction.GetById(action) == null)
			{
				return ServerRequest.Fail(new FusionResponseVO(), "invalid_action", "No fusion action " + action);
			}
			fusion.status = action;

			response.fusion_txn = fusion;
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		#region Private
		private static Dictionary<string, long> Amounts(Dictionary<string, int> payment)
		{
			return (payment ?? new Dictionary<string, int>()).ToDictionary(pair => pair.Key, pair => (long)pair.Value);
		}

		private static string Draw(List<RewardVO> rewards)
		{
			int roll = random.Next(rewards.Sum(reward => reward.weight));
			foreach (RewardVO reward in rewards)
			{
				roll -= reward.weight;
				if (roll < 0)
				{
					return reward.reward_entry_id;
				}
			}
			return rewards.Last().reward_entry_id;
		}
		#endregion
	}
}
