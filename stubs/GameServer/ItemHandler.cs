// A plain stand-in of the game's server: the item methods (getitem, createitem, updateitem, deleteitem,
// activateitem) and the app manifests.
using System.Collections.Generic;
using System.Linq;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Items by id, template and tag; currencies as balance items. getitem with the
	/// "get-app-manifests" command needs no session and answers the manifest items
	/// LoadManifestsCommand matches by tag.
	/// </summary>
	public class ItemHandler
	{
		public const string CMD_GET_APP_MANIFESTS = "get-app-manifests";

		private readonly ServerStore store;
		private readonly string serverUrl;

		public ItemHandler(ServerStore store, string serverUrl)
		{
			this.store = store;
			this.serverUrl = serverUrl;
		}

		/// <summary>
		/// Filters in order: item ids, else template ids, else tags (an item with any of them);
		/// the "currency-balance" command answers the balances, "all" or no filter every item.
		/// </summary>
		public NetworkResponseVO GetItem(ServerRequest request, ServerPlayer player)
		{
			List<string> cmds = request.Strings("cmds");
			if (cmds.Contains(CMD_GET_APP_MANIFESTS))
			{
				return Manifests(request.Dictionary("session_data"));
			}
			if (player == null)
			{
				return ServerRequest.Fail(new ItemResponseVO(), "invalid_session", "Invalid session");
			}

			List<string> itemIds = request.Strings("item_id");
			List<string> templateIds = request.Strings("template_id");
			List<string> tagIds = request.Strings("tag_ids");
			List<ItemVO> all = new List<ItemVO>(player.items);
			all.AddRange(store.CurrencyBalance(player));

			ItemResponseVO response = new ItemResponseVO();
			if (cmds.Contains(GetItemRequestVO.CMD_CURRENCY_BALANCE))
			{
				response.items = store.CurrencyBalance(player);
			}
			else if (itemIds.Count > 0)
			{
				response.items = all.Where(item => itemIds.Contains(item.item_id)).ToList();
			}
			else if (templateIds.Count > 0)
			{
				response.items = all.Where(item => templateIds.Contains(item.template_id)).ToList();
			}
			else if (tagIds.Count > 0)
			{
				response.items = all.Where(item => item.tag_ids.Any(tagIds.Contains)).ToList();
			}
			else
			{
				response.items = player.items.ToList();
			}
			return response;
		}

		/// <summary>
		/// An item whose first tag or template is a currency adds to that balance and answers the
		/// amount added (MatchPlayRewardService applies it as an increment); any other makes one
		/// item of the given quantity.
		/// </summary>
		public NetworkResponseVO CreateItem(ServerRequest request, ServerPlayer player)
		{
			List<string> tagIds = request.Strings("tag_ids");
			string templateId = request.String("template_id");
			long quantity = request.Long("quantity");
			if (tagIds.Count == 0 && string.IsNullOrEmpty(templateId))
			{
				return ServerRequest.Fail(new ItemResponseVO(), "invalid_item", "tag_ids or template_id is required");
			}

			ItemResponseVO response = new ItemResponseVO();
			string currency = ServerStore.CurrencyOf(!string.IsNullOrEmpty(templateId) ? templateId : tagIds[0]);
			if (currency != null)
			{
				player.balances[currency] = player.Balance(currency) + quantity;
				ItemVO added = store.CurrencyItem(player, currency, quantity);
				added.tag_ids = tagIds.Count > 0 ? tagIds : added.tag_ids;
				response.items = new List<ItemVO>() { added };
			}
			else
			{
				response.items = new List<ItemVO>() { store.CreateItem(player, templateId, tagIds, quantity > 0 ? quantity : 1, request.String("data")) };
			}
			return response;
		}

		/// <summary>
		/// Sets the data, adds and removes tags; a quantity above 0 replaces the quantity.
		/// </summary>
		public NetworkResponseVO UpdateItem(ServerRequest request, ServerPlayer player)
		{
			ItemVO item = store.FindItem(player, request.String("item_id"));
			if (item == null)
			{
				return ServerRequest.Fail(new ItemResponseVO(), "item_not_found", "No item " + request.String("item_id"));
			}

			if (request.data["data"] != null)
			{
				item.data = request.String("data");
			}
			foreach (string tag in request.Strings("remove_tag_ids"))
			{
				item.tag_ids.Remove(tag);
			}
			foreach (string tag in request.Strings("add_tag_ids"))
			{
				if (!item.tag_ids.Contains(tag))
				{
					item.tag_ids.Add(tag);
				}
			}
			if (request.Long("quantity") > 0)
			{
				item.quantity = request.Long("quantity");
			}
			item.date_updated = ServerStore.Now();

			ItemResponseVO response = new ItemResponseVO();
			response.items = new List<ItemVO>() { item };
			return response;
		}

		public NetworkResponseVO DeleteItem(ServerRequest request, ServerPlayer player)
		{
			ItemVO item = store.FindItem(player, request.String("item_id"));
			if (item == null)
			{
				return ServerRequest.Fail(new ItemResponseVO(), "item_not_found", "No item " + request.String("item_id"));
			}
			player.items.Remove(item);

			ItemResponseVO response = new ItemResponseVO();
			response.items = new List<ItemVO>() { item };
			return response;
		}

		/// <summary>
		/// Turns a currency accelerator into a running booster as AcceleratorService reads it: its
		/// data, the boost in percent, stays; its quantity (seconds of boost) becomes the end time
		/// in epoch milliseconds. An item already running answers as it is; an item without a
		/// percentage cannot be activated.
		/// </summary>
		public NetworkResponseVO ActivateItem(ServerRequest request, ServerPlayer player)
		{
			ItemVO item = store.FindItem(player, request.String("item_id"));
			if (item == null)
			{
				return ServerRequest.Fail(new ItemResponseVO(), "item_not_found", "No item " + request.String("item_id"));
			}
			if (!item.tag_ids.Contains(InventoryCategory.CURRENCY_BOOSTER_ITEM.id))
			{
				float percent;
				if (!item.tag_ids.Contains(InventoryCategory.CURRENCY_ACCELERATOR.id) || !float.TryParse(item.data, out percent))
				{
					return ServerRequest.Fail(new ItemResponseVO(), "item_not_activatable", "Item " + item.item_id + " cannot be activated");
				}
				item.tag_ids.Add(InventoryCategory.CURRENCY_BOOSTER_ITEM.id);
				item.date_created = ServerStore.Now();
				item.date_updated = item.date_created;
				item.quantity = item.date_created + item.quantity * 1000;
			}

			ItemResponseVO response = new ItemResponseVO();
			response.items = new List<ItemVO>() { item };
			return response;
		}

		#region Private
		/// <summary>
		/// The data base URL, the data manifest URL (the static environments/&lt;data
		/// branch&gt;/client.json) and the config URL point at this server's static files.
		/// </summary>
		private ItemResponseVO Manifests(Dictionary<string, string> sessionData)
		{
			string branch;
			sessionData.TryGetValue("app_manifest_data_branch", out branch);

			ItemResponseVO response = new ItemResponseVO();
			response.items = new List<ItemVO>()
			{
				ManifestItem("app_data_base_url", serverUrl + "static/"),
				ManifestItem("app_data_manifest_url", serverUrl + "static/environments/" + branch + "/client.json"),
				ManifestItem("app_data_config_url", serverUrl + "static/config/client.properties")
			};
			return response;
		}

		private static ItemVO ManifestItem(string tag, string data)
		{
			ItemVO item = new ItemVO();
			item.item_id = tag;
			item.template_id = tag;
			item.tag_ids = new List<string>() { tag };
			item.data = data;
			item.quantity = 1;
			return item;
		}
		#endregion
	}
}
