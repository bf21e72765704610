/*
 * Keyed provider for achievement items, read as one list from a single manifest.
 */
namespace RalveZa
{
    public class AchievementDataProvider : AbstractKeyedGameDataProvider<AchievementVO>
    {
        protected override string GetDataId()
        {
            return "achievement";
        }

        protected override DataLoadMethod GetDataLoadMethod()
        {
            return DataLoadMethod.SingleManifest;
        }

    }
}
