namespace RalveZa
{
    using UnityEngine;

    public class MatchSettingsDataProvider :
        AbstractVersionedKeyedGameDataProvider<MatchSettingsVO>
    {
        /// <summary>
        /// MatchSettingsVO entries are loaded under this id pattern, one item per manifest.
        /// </summary>
        protected override string GetDataId()
        {
            return "/match-settings/*";
        }

        protected override DataLoadMethod GetDataLoadMethod()
        {
            return DataLoadMethod.OneItemPerManifest;
        }
    }

}
