/*
 * Data for one skin cell: the unit's inventory item, skin ids, owned and selected flags, and a
 * string-to-int price map that may be null.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class UnitSkinCellInfo
	{
		public UnitInventoryItemData unitData;
		public string skinID;
		public string skinVisualID;
		public bool isOwned;
		public bool isSelected;
		public Dictionary<string, int> price;
	}
}
