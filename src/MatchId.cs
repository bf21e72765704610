/*
 * String-backed enumeration of match list selectors, where each instance registers itself by id
 * and GetById returns null for an unknown string.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class MatchId
	{
		private static Dictionary<string, MatchId> idDict;
		private string _id;

		public static MatchId ALL = new MatchId("all");
		public static MatchId ALL_ACTIVE = new MatchId("all-active");
		public static MatchId ALL_ARCHIVED = new MatchId("all-archived");

		public string id 
		{ 
			get { return _id; }
			set
			{
				_id = value;
				// Registering the same id twice throws ArgumentException from Dictionary.Add.
				idDict.Add(value, this);
			}
		}
		

		
		public MatchId(string id)
		{


			if (idDict == null)
			{
				idDict = new Dictionary<string, MatchId>();
			}

			this.id = id;
		}

		public static MatchId GetById(string id)
		{ 
			MatchId val = null;
			idDict.TryGetValue(id, out val);
			return val; 
		}


	}
}
