/*
 * Supplies terrain rows under the data id "terrain", read from a single manifest.
 */
namespace RalveZa
{
	public class TerrainDataProvider : AbstractVersionedKeyedGameDataProvider<TerrainVO>
	{
		protected override string GetDataId()
		{
			return "terrain";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}
	}
}
