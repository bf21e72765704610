/*
 * Supplies upgrade rows under the data id "upgrade", read from a single manifest.
 */
namespace RalveZa
{
	public class UpgradeDataProvider :
		AbstractKeyedGameDataProvider<UpgradeVO>, IUpgradeDataProvider
	{
		protected override string GetDataId()
		{
			return "upgrade";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}
	}
}
