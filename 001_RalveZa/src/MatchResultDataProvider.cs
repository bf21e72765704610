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
	}
}
