using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Typesafe enum of when an aura applies; the id is the "application" value of an aura
	/// component. A PASSIVE aura always applies. An ACTIVE aura applies only while its emitting unit
	/// carries the status effect whose id is the aura's visual id.
	/// </summary>
	public class AuraApplication
	{
		private static Dictionary<string, AuraApplication> idDict;

		public static readonly AuraApplication PASSIVE = new AuraApplication("passive");
		public static readonly AuraApplication ACTIVE = new AuraApplication("active");

		public string id { get; private set; }

		private AuraApplication(string id)
		{
			// Created here because the static instances are built before a field initializer
			// placed after them would run.
			if (idDict == null)
			{
				idDict = new Dictionary<string, AuraApplication>();
			}
			this.id = id;
			idDict.Add(id, this);
		}

		/// <summary>
		/// Returns null, with an error logged, for a null or unknown id.
		/// </summary>
		public static AuraApplication GetById(string id)
		{
			AuraApplication result = null;
			if (id == null)
			{
				Logger.Error("Aura application id is null");
				return result;
			}
			if (!idDict.TryGetValue(id, out result))
			{
				Logger.Error("Unknown aura application id '" + id + "'");
			}
			return result;
		}

		public override string ToString()
		{
			return id;
		}
	}
}
