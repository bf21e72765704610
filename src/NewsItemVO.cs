/*
 * String constants for the actions a news item can trigger, and the news item as the client reads
 * it.
 */
using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// Each constant is a raw string that a news item's action field can hold.
	/// </summary>
	public class NewsItemActions {
		public const string BUYNOW = "buynow";
		public const string OPEN_APPSTORE = "open_appstore";
		public const string OPEN_VIEW_SHOP_CURRENCY_SOFT = "open_view_shop_currency_soft";
		public const string OPEN_VIEW_SHOP_CURRENCY_HARD = "open_view_shop_currency_hard";
		public const string OPEN_VIEW_SHOP_DEFAULT = "open_view_shop_default";
		public const string CONNECT_FACEBOOK = "connect_facebook";
		public const string OPEN_URL = "open_url";
		public const string NONE = "none";
		public const string OPEN_VIEW_UNITS_UPGRADE = "open_view_units_upgrade";
		public const string OPEN_VIEW_SENSOS_UPGRADE = "open_view_sensos_upgrade";
		public const string OPEN_VIEW_UNITS_DIRECTORY = "open_view_units_directory";
		public const string OPEN_VIEW_BATTLES = "open_view_battles";
		public const string OPEN_VIEW_SKIRMISH = "open_view_skirmish";
		public const string OPEN_VIEW_LEADERBOARDS = "open_view_leaderboards";
		public const string OPEN_VIEW_QUEST_DAILY = "open_view_quest_daily";
	}

	/// <summary>
	/// A news item: title and body text given by content ids, an image URL id, an action string,
	/// metadata, priority, expiration and a view counter with its maximum.
	/// </summary>
	public class NewsItemVO : IIdentifiable {
		public string item_id;
		public string type;
		public string content_title_id;
		public List<string> content_body_ids;
		public string content_image_url_id;
		public string action;
		public Dictionary<string, string> metadata;
		public long priority;
		public long expiration_date;
		public long view_counter_max;
		public long view_counter_current;

		/// <summary>
		/// id is an auto-property kept apart from item_id, and nothing here copies one into the
		/// other.
		/// </summary>
		public string id { get; set; }
	}
}
