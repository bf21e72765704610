/*
 * Holds localized string arrays by key, and a manifest entry that also names a locale.
 */
using System.Collections.Generic;

namespace RalveZa {
    public class LocalizationVO {
        public Dictionary<string, string[]> localizationData;
    }

    public class LocalizationManifestFileVO : ManifestFileVO {
        public string locale;
    }
}
