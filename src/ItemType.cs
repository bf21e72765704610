/*
 * Works as a string-backed enumeration: each static instance registers itself by id in a shared
 * dictionary as it is constructed. GetById returns the instance for a given string, or null when
 * none matches. ParseData is a separate helper that turns a JSON string into a typed object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
	public class ItemType
	{
		/// <summary>
		/// Has no initializer, so the first constructor call creates it.
		/// </summary>
		private static Dictionary<string, ItemType> idDict;
		private string _id;

		public static ItemType NOTIFICATION_SUMMARY = new ItemType("notification_summary");
		public static ItemType NOTIFICATION = new ItemType("notification");
		public static ItemType MATCH_CREATED = new ItemType("match_created");
		public static ItemType MATCH_CREATED_INVITE = new ItemType("match_created_invite");
		public static ItemType MATCH_UPDATED = new ItemType("match_updated");
		public static ItemType MATCH_COMPLETED = new ItemType("match_completed");
		public static ItemType SYSTEM_MESSAGE = new ItemType("system_message");
		public static ItemType CLIENT_RESTART = new ItemType("client_restart");
		public static ItemType CHAT_CREATED = new ItemType("chat_created");
		public static ItemType CHAT_CREATED_INVITE = new ItemType("chat_created_invite");
		public static ItemType CHAT_UPDATED = new ItemType("chat_updated");
		public static ItemType QUEST_UPDATED = new ItemType("quest_updated");
		public static ItemType QUEST_COMPLETED = new ItemType("quest_completed");
		public static ItemType NEWS_UPDATED = new ItemType("news_updated");

		public string id 
		{ 
			get { return _id; }
			set
			{
				_id = value;
				// Dictionary.Add throws ArgumentException if the id is already registered, so two
				// instances cannot share an id.
				idDict.Add(value, this);
			}
		}



		public ItemType(string id)
		{
			if (idDict == null)
			{
				idDict = new Dictionary<string, ItemType>();
			}

			this.id = id;
		}

		public static ItemType GetById(string id)
		{ 
			ItemType val = null;
			idDict.TryGetValue(id, out val);
			return val; 
		}

		public static T ParseData<T>(string data)
		{
			// Null or empty data yields default(T), such as null for a class type, instead of a
			// deserialization error.
			if (string.IsNullOrEmpty(data))
			{
				return default(T);
			}
                
			return JsonConvert.DeserializeObject<T>(data);
		}

	}
}
