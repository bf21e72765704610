/*
 * Supplies gacha data, loaded from a single manifest under the data id "gacha".
 */
using UnityEngine;

namespace RalveZa
{
	public class GachaDataProvider : AbstractKeyedGameDataProvider<GachaVO>
	{
		protected override string GetDataId() {
			return "gacha";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}
	}
}
