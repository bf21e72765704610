/*
 * Supplies versioned loot data, loaded from a single manifest under the data id "loot".
 */
using UnityEngine;

namespace RalveZa
{
	public class LootDataProvider : AbstractVersionedKeyedGameDataProvider<LootVO>
	{
		protected override string GetDataId() {
			return "loot";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}
	}
}
