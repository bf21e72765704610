/*
 * Item whose data string stores bonus component ids as a comma-separated list.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RalveZa
{
	public class UnitItemVO : ItemVO
	{
		public UnitItemVO()
		{

		}
        
		public bool IsDataSet()
		{
			// Returns true when data is null or empty.
			return string.IsNullOrEmpty(data);
		}

		public void AddBonusComponent(string componentId)
		{
			this.data += componentId + ",";
		}

		public List<string> GetBonusComponents()
		{
			// The trailing comma left by AddBonusComponent produces a final empty entry, so "a,b,"
			// splits to "a", "b" and "".
			List<string> compIds = new List<string>(this.data.Split(','));
            
			return compIds;
		}
	}
}
