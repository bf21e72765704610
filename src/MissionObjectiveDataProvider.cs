/*
 * Supplies mission objective rows under the data id "objective", read from a single manifest.
 */
namespace RalveZa
{
	public class MissionObjectiveDataProvider : AbstractVersionedKeyedGameDataProvider<MissionObjectiveVO>
	{
		protected override string GetDataId()
		{
			return "objective";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}
	}
}
