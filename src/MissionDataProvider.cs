/*
 * Supplies mission rows under the data id "mission", read from a single manifest.
 */
namespace RalveZa
{
	public class MissionDataProvider : AbstractVersionedKeyedGameDataProvider<MissionVO>
	{
		protected override string GetDataId()
		{
			return "mission";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}
	}
}
