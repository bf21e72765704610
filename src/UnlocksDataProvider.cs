/*
 * Loads feature unlock rows from one manifest and keys them by feature_unlock_tag instead of id.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class UnlocksDataProvider : AbstractKeyedGameDataProvider<FeatureUnlocksVO>
	{
		protected override string GetDataId()
		{
			return "unlocks";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}

		protected override Dictionary<string, FeatureUnlocksVO> CreateKeyedData(List<FeatureUnlocksVO> parsedData = null)
		{
			// With no list passed in, the provider's stored parsed list is used.
			parsedData = (parsedData == null) ? this.parsedData : parsedData;

			Dictionary<string, FeatureUnlocksVO> result = new Dictionary<string, FeatureUnlocksVO>();
			// A null or empty list gives an empty dictionary, not null.
			if (parsedData == null || parsedData.Count == 0)
			{
				return result;
			}

			foreach (FeatureUnlocksVO u in parsedData)
			{
				// On a duplicate tag, the first row stays and each later one is logged and
				// dropped.
				if (result.ContainsKey(u.feature_unlock_tag))
				{
					Logger.Error("Duplicate feature unlock tag : " + u.feature_unlock_tag + " for type : FeatureUnlocksVO");
					continue;
				}

				result.Add(u.feature_unlock_tag, u);
			}

			return result;
		}
	}
}
