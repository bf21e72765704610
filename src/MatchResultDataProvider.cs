using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace RalveZa
{
	/// <summary>
	/// Keyed provider over plain strings; loads the "match-rewards" data from a single manifest.
	/// </summary>
	public class MatchResultDataProvider : AbstractVersionedKeyedGameDataProvider<string>
	{
		protected override string GetDataId()
		{
			return "match-rewards";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}

		/// <summary>
		/// The data is one JSON object of values keyed by name; its rows have no id of their own.
		/// </summary>
		protected override void OnDataLoaded(string data)
		{
			keyedData = JsonConvert.DeserializeObject<Dictionary<string, string>>(data);
			parsedData = keyedData.Values.ToList();
		}
	}
}
