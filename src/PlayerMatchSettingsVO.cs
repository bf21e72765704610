/*
 * Holds army lines and a map from unit class ids to unit data refs. ToString reports only the army
 * line count, or notes that the list is null.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class PlayerMatchSettingsVO
	{
		public List<string> 			armyLines;
		
		public Dictionary<string, string> unitClassIdToUnitDataRefs;
		
		public override string ToString()
		{
			string res = "[PlayerMatchSettingsVO] : ";
			res += armyLines != null ? "num army lines : " + armyLines.Count : " null army lines ";
			
			return res;
		}
	}
}
