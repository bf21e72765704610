/*
 * Loads the localization manifest, keys its files by locale, and on request loads one locale's
 * file as raw bytes for the Localization system. Init points Localization.loadFunction at this
 * provider, so Localization pulls the bytes that the last LoadLocale fetched. For one load,
 * LoadLocale switches on byte mode and swaps in its own completion handler, then restores the
 * handler that was given to Init.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
    public class LocalizationDataProvider : AbstractKeyedGameDataProvider<LocalizationManifestFileVO>, ILocalizationDataProvider
    {
        /// <summary>
        /// Kept so that LoadLocale can put Init's handler back once a locale load finishes.
        /// </summary>
        private Action<bool, string> baseCompleteCallback;
        private ManifestVO<LocalizationManifestFileVO> _manifest;

        public ManifestVO<LocalizationManifestFileVO> manifest { get { return _manifest; } }

        public override void Init(GameDataType gameDataType, Action<bool, string> completeCallback = null)
        {
            this.baseCompleteCallback = completeCallback;
            Localization.loadFunction = LoadLocalizationBytes;
            base.Init(gameDataType, completeCallback);
        }

        protected override string GetDataId()
        {
            return "localization/client";
        }

        protected override DataLoadMethod GetDataLoadMethod()
        {
            return DataLoadMethod.SingleManifest;
        }

        protected override List<LocalizationManifestFileVO> ParseData(string serializedData) {
            // Keeps the whole manifest for the manifest property; only its file list becomes
            // parsed rows.
            _manifest = JsonConvert.DeserializeObject<ManifestVO<LocalizationManifestFileVO>>(serializedData);
            return _manifest.files;
        }

        protected override Dictionary<string, LocalizationManifestFileVO> CreateKeyedData(List<LocalizationManifestFileVO> parsedData = null)
        {
            parsedData = parsedData == null ? this.parsedData : parsedData;

            Dictionary<string, LocalizationManifestFileVO> keyedData = new Dictionary<string, LocalizationManifestFileVO>();

            foreach (LocalizationManifestFileVO data in parsedData) {
                string key = data.locale;

                if (keyedData.ContainsKey(key)) {
                    Logger.Error("Duplicate locale : " + key + " for type : LocalizationManifestFileVO");
                    continue;
                }

                keyedData.Add(key, data);
            }

            return keyedData;
        }

        public void LoadLocale(Action<bool, string> completeCallback = null)
        {
            string localeKey = GetLocalePlugin.GetLocaleIdentifier();
            // Falls back from the full device locale to the part before the underscore, then to
            // the default key; for example, a missing "fr_CA" tries "fr" and then the default, and
            // if none of them is keyed it throws.
            if (!keyedData.ContainsKey(localeKey)) {
                int indexUnderscore = localeKey.IndexOf("_");
                localeKey = localeKey.Slice(0, indexUnderscore);
                if (!keyedData.ContainsKey(localeKey))
                {
                    localeKey = GameProperties.localizationDefaultKey;
                    if (!keyedData.ContainsKey(localeKey)) {
                        throw new KeyNotFoundException("Locale Not Found");
                    }
                }
            }

            var locData = keyedData[localeKey];

            Action<string> manifestFileCallback = (serializedData) => {
                // Assigning a different language first and clearing the set flag makes the final
                // assignment a change, even when this locale is already the current one.
                if (Localization.language == localeKey)
                {
                    Localization.language = "ugly_work_around";
                    Localization.localizationHasBeenSet = false;
                }

                Localization.language = localeKey;
            };

            Action<bool, string> completeCb = (ok, status) => {
                useBytes = false;
                if (completeCallback != null) {
                    completeCallback(ok, status);
                }
                this.completeCallback = baseCompleteCallback;
            };

            // Byte mode and the handler must be in place before LoadData starts; completeCb turns
            // byte mode off and restores the handler afterwards.
            useBytes = true;
            this.completeCallback = completeCb;
            LoadData(locData.id, manifestFileCallback);
        }

        private byte[] LoadLocalizationBytes(string dataId)
        {
            Logger.Log("LoadLocalizationBytes: " + dataId, GameLoggerLevel.DATA_PROVIDER);
            return byteData;
        }
    }
}
