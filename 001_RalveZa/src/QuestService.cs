using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// Quest type, state and catalog tag strings.
	/// </summary>
	public class QuestConstants {
		public static string QUEST_LOGIN = "quest_login";
		public static string QUEST_DAILY = "quest_daily";
		public static string QUEST_STATE_READY = "quest_state_ready";
		public static string QUEST_STATE_LOCKED = "quest_state_locked";
		public static string QUEST_STATE_COMPLETED = "quest_state_completed";
		public static string QUEST_CATALOG_TAG_ID = "quest";
		public static string QUEST_VIEWED_TAG_ID = "quest_viewed";
	}

	/// <summary>
	/// Quest with its goals, progress, rewards and lock time.
	/// </summary>
	public class QuestVO : IIdentifiable {
		public string item_id;
		public long date_created;
		public string type;
		public string state;
		public long time_lock;
		public Dictionary<string,int> progress_goals;
		public Dictionary<string,int> progress_tracked;
		public List<List<ProductRecordVO>> reward_records;
		public Dictionary<string,int> price;
		public Dictionary<string,int> payment;
		public bool viewed;
		public string id { get; set; }

		/// <summary>
		/// True only when every goal's tracked count reaches its target. A goal missing from the
		/// tracked counts throws KeyNotFoundException. Empty goals give true.
		/// </summary>
		public bool isQuestProgressFulfilled {
			get { 
				foreach(var pair in progress_goals) {
					if(progress_tracked[pair.Key] < pair.Value) {
						return false;
					}
				}
				return true;
			}
		}
	}
}
