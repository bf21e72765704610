using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Typesafe enum of trigger script kinds; typeId is the "type" value of a trigger script in the
	/// "/trigger/*" data. GLOBAL scripts are loaded once at start into the GLOBAL_TRIGGERS group.
	/// The others run in a match, in the MATCH_TRIGGERS group: MATCH scripts when the match settings
	/// name them, OBJECTIVE scripts through a mission objective (or when named), and
	/// UNIVERSAL_MATCH scripts in every match.
	/// </summary>
	public class TriggerType
	{
		private static Dictionary<string, TriggerType> idDict;

		public static readonly TriggerType GLOBAL = new TriggerType("global");
		public static readonly TriggerType MATCH = new TriggerType("match");
		public static readonly TriggerType OBJECTIVE = new TriggerType("objective");
		public static readonly TriggerType UNIVERSAL_MATCH = new TriggerType("universal_match");

		public string typeId { get; private set; }

		private TriggerType(string typeId)
		{
			// Created here because the static instances are built before a field initializer
			// placed after them would run.
			if (idDict == null)
			{
				idDict = new Dictionary<string, TriggerType>();
			}
			this.typeId = typeId;
			idDict.Add(typeId, this);
		}

		/// <summary>
		/// Returns null for a null or unknown id.
		/// </summary>
		public static TriggerType GetTriggerTypeById(string typeId)
		{
			TriggerType result = null;
			if (typeId == null)
			{
				Logger.Error("Trigger type id is null");
				return result;
			}
			if (!idDict.TryGetValue(typeId, out result))
			{
				Logger.Error("Unknown trigger type id '" + typeId + "'");
			}
			return result;
		}

		public override string ToString()
		{
			return typeId;
		}
	}
}
