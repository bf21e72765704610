/*
 * Loads one block of game data as text, either from a web URL or from a locally cached file listed
 * in a manifest, and reports the outcome through callbacks. Init resets all per-load state, asks
 * the subclass for a data id and hands off to LoadData, which routes by GameDataType to the WWW or
 * FILE path. Both paths finish in the same order: optional byte capture, then the data-loaded
 * callback (OnDataLoaded by default), then completeCallback with true and "ok" or with false and
 * an error. Loads run as coroutines through the injected executor, so results arrive after Init
 * has returned.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using strange.extensions.injector.api;
using strange.extensions.promise.api;

namespace RalveZa
{
    public abstract class AbstractGameDataProvider : IGameDataProvider
    {
        /// <summary>
        /// Variation used when GameProperties.dataVariations has no entry for an id, and the
        /// fallback when the requested variation is not in the manifest.
        /// </summary>
        protected const string DEFAULT_VARIATION = "a";
        [Inject] public IOperationExecutor executor { get; set; }
        [Inject] public IManifestFileDataProvider manifestFileData { get; set; }

        /// <summary>
        /// Manifest entries this provider has started loading, keyed by manifest key;
        /// LoadManifestFile inserts with Add, so a repeated key throws.
        /// </summary>
        protected Dictionary<string, ManifestFileVO> loadedManifests;
        protected GameDataType gameDataType;
        protected Action<bool, string> completeCallback;
        protected byte[] byteData;
        protected string rawData;
        /// <summary>
        /// Init clears this to false; the success paths copy the response bytes into byteData only
        /// while it is true.
        /// </summary>
        protected bool useBytes;

        public virtual void Init(GameDataType gameDataType, Action<bool, string> completeCallback = null)
        {
            loadedManifests = new Dictionary<string, ManifestFileVO>();
            this.gameDataType = gameDataType;
            this.completeCallback = completeCallback;
            byteData = null;
            rawData = null;
            useBytes = false;

            // A BUNDLE load gets a null id, but LoadData in this class has no BUNDLE case and
            // throws, so that type only works when a subclass overrides LoadData.
            var dataId = gameDataType == GameDataType.BUNDLE ? null : GetDataId();
            LoadData(dataId, OnDataLoaded);
        }

        public string GetRawData()
        {
            return rawData;
        }

        protected virtual void LoadData(string dataId, Action<string> dataLoadedCallback)
        {
            switch (gameDataType)
            {
                case GameDataType.WWW:
                    executor.Execute(LoadWWWData(dataId, dataLoadedCallback));
                    break;

                case GameDataType.FILE:
                    LoadLatestFileData(dataId, dataLoadedCallback);
                    break;

                default:
                    throw new Exception("Invalid GameDataType: " + gameDataType);
            }
        }

        /// <summary>
        /// Relative ids are appended to GameProperties.dataBaseUrl, and an id that parses as an
        /// absolute URI is used unchanged. Nothing loads until the executor runs the returned
        /// enumerator.
        /// </summary>
        protected virtual IEnumerator LoadWWWData(string dataId, Action<string> dataLoadedCallback)
        {
            string url = IsAbsoluteUrl(dataId) ? dataId : GameProperties.dataBaseUrl + dataId;

            Action<WWW> loadCallback = (WWW www) =>
            {
                if (www.error == null)
                {
                    Logger.Log("Success loading: " + dataId, GameLoggerLevel.DATA_PROVIDER);

                    // store bytes if required
                    if (useBytes)
                    {
                        byteData = www.bytes;
                    }

                    // call data loaded callback
                    dataLoadedCallback(www.text);

                    // and finally call complete callback
                    if (completeCallback != null)
                    {
                        completeCallback(true, "ok");
                    }
                }
                else
                {
                    // On failure the data-loaded callback is skipped, so rawData keeps whatever it
                    // held before; only completeCallback learns of the error.
                    if (completeCallback != null)
                    {
                        completeCallback(false, www.error);
                    }
                }
            };

            return LoadWWWUrl(url, loadCallback);
        }

        protected virtual IEnumerator LoadWWWUrl(string url, Action<WWW> callback, int retryCount = 1)
        {
            Logger.Log(url, GameLoggerLevel.DATA_PROVIDER);

            WWW www = new WWW(url);
            yield return www;

            if (www.error == null)
            {
                Logger.Log("Success loading: " + url, GameLoggerLevel.DATA_PROVIDER);
                callback(www);
            }
            else
            {
                Logger.Warn("Error loading: " + url);
                Logger.Warn("Error: " + www.error);

                if (retryCount > 0)
                {
                    Logger.Warn("Retrying");
                    retryCount--;
                    executor.Execute(LoadWWWUrl(url, callback, retryCount));
                }
                else
                {
                    Logger.Error("Failed loading: " + url);
                    callback(www);
                }
            }
        }

        protected virtual void LoadLatestFileData(string dataId, Action<string> dataLoadedCallback)
        {
            int version = manifestFileData.GetLatestVersion(dataId);
            string variation = DEFAULT_VARIATION;

            if (GameProperties.dataVariations != null && GameProperties.dataVariations.ContainsKey(dataId))
            {
                variation = GameProperties.dataVariations[dataId];
            }
            // The key has the form id.version.variation. For example, id "achievement" at version
            // 3 with no configured variation gives "achievement.3.a".
            string key = string.Join(".", new string[] { dataId, version.ToString(), variation });

            // if manifest does not contain variation, and variation is not the default, fallback to the default
            if (!manifestFileData.ContainsKey(key) && variation != DEFAULT_VARIATION)
            {
                Logger.Warn("Variation " + variation + " not found for " + dataId + ". Falling back to default.");
                variation = DEFAULT_VARIATION;
                key = string.Join(".", new string[] { dataId, version.ToString(), variation });
            }

            if (!manifestFileData.ContainsKey(key))
            {
                throw new KeyNotFoundException("Manifest does not contain data for : " + key);
            }

            ManifestFileVO @file = manifestFileData[key] as ManifestFileVO;

            LoadManifestFile(dataLoadedCallback, file);
        }

        /// <summary>
        /// Tries the file's localPath first with no retry. Any WWW error there counts as the file
        /// being absent and triggers manifestFileData.DownloadAndStoreDataFile, whose successful
        /// response goes through the same success handler. Pass add as false when the manifest is
        /// already recorded, because Add throws on a duplicate key.
        /// </summary>
        protected void LoadManifestFile(Action<string> dataLoadedCallback, ManifestFileVO @file, bool @add = true)
        {
            if (@add)
            {
                loadedManifests.Add(file.key, file);
            }

            Action<string, byte[]> LocalFileExists = (string stringData, byte[] byteData) =>
            {
                // store bytes if required
                if (useBytes)
                {
                    this.byteData = byteData;
                }

                // call data loaded callback
                dataLoadedCallback(stringData);

                // and finally call complete callback
                if (completeCallback != null)
                {
                    completeCallback(true, "ok");
                }
            };

            Action LocalFileDoesntExist = () =>
            {
                // The reported error names the missing key, not the download's own WWW error.
                var error = "Could not find data file with key '" + file.key + "'";
                Logger.Warn(error);

                Action<WWW> DownloadAndStoreCallback = (WWW wwwResponse) =>
                {
                    if (wwwResponse.error != null)
                    {
                        if (completeCallback != null)
                        {
                            completeCallback(false, error);
                        }
                    }
                    else
                    {
                        LocalFileExists(wwwResponse.text, wwwResponse.bytes);
                    }
                };

                manifestFileData.DownloadAndStoreDataFile(file, DownloadAndStoreCallback);
            };

            Action<WWW> localFileExistsAction = (WWW wwwResponse) =>
            {
                if (wwwResponse.error != null)
                {
                    LocalFileDoesntExist();
                }
                else
                {
                    LocalFileExists(wwwResponse.text, wwwResponse.bytes);
                }
            };

            Logger.Log("Data: Load " + file.localPath, GameLoggerLevel.DATA_PROVIDER);
            executor.Execute(LoadWWWUrl(file.localPath, localFileExistsAction, retryCount: 0));
        }

        /// <summary>
        /// Reads a TextAsset under Resources/Data/Game; when the asset is absent it logs and
        /// returns null.
        /// </summary>
        protected virtual string LoadResourcesData(string dataId)
        {
            string path = "Data/Game/" + dataId;
            TextAsset textAsset = Resources.Load<TextAsset>(path);

            if (textAsset == null)
            {
                Logger.Error("Could not find data file in resources with id '" + dataId + "'");
                return null;
            }

            return textAsset.text;
        }

        protected abstract string GetDataId();

        /// <summary>
        /// The base version only keeps the text for GetRawData; subclasses override it to parse the
        /// data.
        /// </summary>
        protected virtual void OnDataLoaded(string data)
        {
            rawData = data;
        }

        protected bool IsAbsoluteUrl(string url)
        {
            Uri result;
            return Uri.TryCreate(url, UriKind.Absolute, out result);
        }
    }
}
