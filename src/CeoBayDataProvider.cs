/*
 * Keyed provider for bay configuration items, read as one list from a single manifest.
 */
namespace RalveZa
{
    public class CeoBayDataProvider : AbstractKeyedGameDataProvider<CeoBayConfigVO>, ICeoBayDataProvider
    {
        protected override string GetDataId()
        {
            return "ceo-bay-config";
        }

        protected override DataLoadMethod GetDataLoadMethod()
        {
            return DataLoadMethod.SingleManifest;
        }
    }
}
