/*
 * Adds typed parsing on top of the raw loader. The generic provider deserializes the whole text
 * into T with Json.NET. The keyed provider treats T as a list of items and supports four load
 * methods: one manifest holding the list, many manifests each holding one item or a list, or
 * manual parsing. For the multi-manifest methods it counts the completion of each manifest, then
 * builds an id-keyed dictionary and fires the caller's callback once. The versioned variant
 * reloads the collection from "id;hash" strings and exports the loaded set in the same format.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using strange.extensions.injector.api;
using strange.extensions.promise.api;

namespace RalveZa
{
    public abstract class AbstractGameDataProvider<T> : AbstractGameDataProvider, IGameDataProvider<T> where T : class
    {
        protected T parsedData;

        public T GetData()
        {
            return parsedData;
        }

		/// <summary>
		/// Parse errors are logged rather than thrown, so completeCallback still reports success.
		/// parsedData then keeps its earlier value, which is null on a fresh provider, and the null
		/// check logs again.
		/// </summary>
		protected override void OnDataLoaded (string data)
		{
			base.OnDataLoaded (data);

			try
			{
				parsedData = ParseData(data);
			}
			catch(Exception exception)
			{ 
				Logger.Error("An error occured while trying to parse data of type '" + typeof(T).Name + "': " + exception.Message);
				Logger.Error(data);
				Logger.Error(exception);
			}

			if(parsedData == null)
			{
				Logger.Error("Could not parse data.");
			}
		}

        protected virtual T ParseData(string serializedData)
        {
            return JsonConvert.DeserializeObject<T>(serializedData);
        }

        /// <summary>
        /// Passing null serializes the provider's current parsedData instead.
        /// </summary>
        protected virtual string CreateRawData(T parsedData = null)
        {
            if (parsedData == null)
            {
                parsedData = this.parsedData;
            }
            return JsonConvert.SerializeObject(parsedData);
        }

    }

    public abstract class AbstractKeyedGameDataProvider<TItemData> : AbstractGameDataProvider<List<TItemData>>,
        IKeyedGameDataProvider<TItemData>
    {

        protected enum DataLoadMethod
        {
            SingleManifest = 0,
            OneItemPerManifest,
            MultipleItemsPerManifest,
            Manual
        }

        /// <summary>
        /// Number of manifests expected in a multi-manifest load; LoadLatestFileData sets it before
        /// any file is requested.
        /// </summary>
        protected int totalDataCompleteCount;
        /// <summary>
        /// The caller's callback, held back until every manifest has reported. OnAllDataDownloaded
        /// clears it after one call, so later completions cannot fire it again.
        /// </summary>
        protected Action<bool, string> allCompleteCallback;

        protected int currentDataCompleteCount;
        private bool allDataOk = true;
        private string failedStatus;
        protected Dictionary<string, TItemData> keyedData;

        protected abstract DataLoadMethod GetDataLoadMethod();

        /// <summary>
        /// For the two multi-manifest methods, the base completeCallback is replaced by
        /// CheckCompleteStatus so each file's completion is counted, and the caller's callback
        /// waits in allCompleteCallback. parsedData starts as an empty list because those methods
        /// append to it file by file.
        /// </summary>
        public override void Init(GameDataType gameDataType, Action<bool, string> completeCallback = null)
        {
           
            parsedData = new List<TItemData>();
            keyedData = null;
            currentDataCompleteCount = 0;
            allDataOk = true;
            failedStatus = null;
            Action<bool, string> finalCallback = completeCallback;

            if (GetDataLoadMethod() == DataLoadMethod.OneItemPerManifest || 
                GetDataLoadMethod() == DataLoadMethod.MultipleItemsPerManifest)
            {
                finalCallback = CheckCompleteStatus;
                allCompleteCallback = completeCallback;
            }

            base.Init(gameDataType, finalCallback);
        }

        // loading: 
        protected override void LoadLatestFileData(string dataId, Action<string> dataLoadedCallback)
        {
            // load a single manifest file of item names (single manifest)
            if (GetDataLoadMethod() == DataLoadMethod.SingleManifest)
            {
                base.LoadLatestFileData(dataId, dataLoadedCallback);
            }

            // load all item files (one item per manifest) or multiple items (multiple items per manifest)
            else if (GetDataLoadMethod() == DataLoadMethod.OneItemPerManifest || 
                GetDataLoadMethod() == DataLoadMethod.MultipleItemsPerManifest)
            {
                // totalDataCompleteCount is the number of manifests. With zero manifests nothing
                // loads, so completion is reported at once.
                var manifests = manifestFileData.GetLatestManifests(GetDataId());
                totalDataCompleteCount = manifests.Count;
                if (totalDataCompleteCount == 0)
                {
                    OnAllDataDownloaded(true, "ok");
                }
                foreach (var manifest in manifests)
                {
                    LoadManifestFile(dataLoadedCallback, manifest);
                }
            }
        }

        /// <summary>
        /// Counts failures as well as successes; if any file failed, the last failing status is passed on.
        /// currentDataCompleteCount is reset in Init.
        /// </summary>
        protected virtual void CheckCompleteStatus(bool ok, string status)
        {
            currentDataCompleteCount++;
            if (!ok)
            {
                allDataOk = false;
                failedStatus = status;
            }
            // Example: with 2 manifests, the first call leaves the count at 1 and does nothing.
            // The second call brings it to 2 and finishes, passing true and that call's status if
            // both files succeeded.
            if (currentDataCompleteCount >= totalDataCompleteCount)
            {
                OnAllDataDownloaded(allDataOk, allDataOk ? status : failedStatus);
            }
        }

        /// <summary>
        /// For multi-manifest loads the keyed dictionary is built only here, after every file has
        /// appended to parsedData, so key lookups are usable only once this has run.
        /// </summary>
        protected virtual void OnAllDataDownloaded(bool ok, string status)
        {
            // All data has been loaded here, so if we are using one of the multiple collection methods ,
            // its time to generate keyed collection
            if (GetDataLoadMethod() == DataLoadMethod.MultipleItemsPerManifest ||
                GetDataLoadMethod() == DataLoadMethod.OneItemPerManifest)
            {
                keyedData = CreateKeyedData();
            }

            // Trigger callback for the entire set of data
            if (allCompleteCallback != null)
            {
                allCompleteCallback(ok, status);
                allCompleteCallback = null;
            }
        }

        /// <summary>
        /// Throws when the key is absent; use ContainsKey or TryGetValue to test for a key first.
        /// </summary>
        public virtual TItemData GetItemData(string key)
        {
            if (keyedData.ContainsKey(key) == false)
            {
                throw new Exception("Could not find data of type " + typeof(TItemData).Name + " with key " + key);
            }
            return keyedData[key];
        }

        public TItemData this[string key]
        {
            get { return GetItemData(key); }
        }

		public TItemData GetRandomItemData()
		{
			return parsedData[UnityEngine.Random.Range(0, keyedData.Count)];
		}

        /// <summary>
        /// Unlike the other lookups, this one tolerates a null dictionary by logging and returning
        /// false.
        /// </summary>
        public bool ContainsKey(string key)
        {
            if(keyedData == null)
            {
                Logger.Error("KeyedData is NULL! Data was probably not properly downloaded and/or parsed.");
                return false;
            }
            return keyedData.ContainsKey(key);
        }

        /// <summary>
        /// Leaves value at its default when the key is absent.
        /// </summary>
        public void TryGetValue(string key, out TItemData value)
        {
            keyedData.TryGetValue(key, out value);
        }

        /// <summary>
        /// Returns the provider's own dictionary and list, the same objects later loads modify.
        /// </summary>
        public Dictionary<string, TItemData> GetKeyedData()
        {
            return keyedData;
        }

        public List<TItemData> GetListData()
        {
            return parsedData;
        }
        
        public virtual void Verify()
        {
        }

        #region Overrides
        /// <summary>
        /// For every method except Manual this replaces the parent's guarded parse: parse
        /// exceptions propagate and rawData is not set. SingleManifest builds the keyed dictionary
        /// at once, while the two multi-manifest methods only append and leave the keying to
        /// OnAllDataDownloaded.
        /// </summary>
        protected override void OnDataLoaded(string data)
        {
            switch (GetDataLoadMethod())
            {
                case DataLoadMethod.SingleManifest:
                    parsedData = ParseData(data);
                    keyedData = CreateKeyedData();
                    break;

                case DataLoadMethod.OneItemPerManifest:
                    parsedData.Add(ParseSingleItem(data));
                    break;

                case DataLoadMethod.MultipleItemsPerManifest:
                    parsedData.AddRange(ParseData(data));
                    break;

                case DataLoadMethod.Manual:
                    base.OnDataLoaded(data);
                    break;
            }
        }
        #endregion Overrides
        #region API/Creation
        protected TItemData ParseSingleItem(string data)
        {
            return JsonConvert.DeserializeObject<TItemData>(data);
        }

        /// <summary>
        /// Keys each item by IIdentifiable.id, and the type check throws first when TItemData does
        /// not implement that interface. A repeated id is logged and skipped, so the first item
        /// wins: ids a, b, a give two entries, with a mapped to the first item. Pass a list to key
        /// that list instead of this.parsedData.
        /// </summary>
        protected virtual Dictionary<string, TItemData> CreateKeyedData(List<TItemData> parsedData = null)
        {
            var items = parsedData != null ? parsedData : this.parsedData;
            var t = typeof(TItemData);

            if (!t.GetInterfaces().Contains(typeof (IIdentifiable)))
            {
                throw new NullReferenceException("Property 'id' does not exist for type : " + t.Name);
            }
            var dict = new Dictionary<string, TItemData>();
            foreach (TItemData item in items)
            {
                string key = (item as IIdentifiable).id;
                if (dict.ContainsKey(key))
                {
                    Logger.Error("Duplicate id : " + key + " for type : " + t.Name);
                }
                else
                {
                    dict.Add(key, item);
                }
            }
            return dict;
        }
        #endregion API/Creation
    }
    public abstract class AbstractVersionedKeyedGameDataProvider<TItemData> : AbstractKeyedGameDataProvider<TItemData>, IVersionedKeyedGameDataProvider<TItemData>
    {

        /// <summary>
        /// Counts successful hash loads in the current LoadHashes run and is compared with the hash
        /// count to detect the end.
        /// </summary>
        private int numHashesLoaded;

        /// <summary>
        /// Throws KeyNotFoundException if hashDict has no entry for this provider's id. CleanUp
        /// runs first, so the new set replaces the earlier data instead of extending it.
        /// </summary>
        public virtual void LoadFromHashes(Dictionary<string, List<string>> hashDict, Action<bool, string> doneCallback)
        {
            CleanUp();
            allCompleteCallback = doneCallback;

            var hashes = hashDict[GetDataId()];
            LoadHashes(hashes);
        }

        /// <summary>
        /// Resets the collections that LoadHashes appends to, and clears completeCallback so that
        /// only allCompleteCallback reports the hash load.
        /// </summary>
        protected void CleanUp()
        {
            currentDataCompleteCount = 0;
            completeCallback = null;

            keyedData = new Dictionary<string, TItemData>();
            parsedData = new List<TItemData>();
            loadedManifests = new Dictionary<string, ManifestFileVO>();
        }


        protected void LoadHashes(List<string> hashes)
        {
            numHashesLoaded = 0;
            if (hashes.Count == 0)
            {
                OnAllDataDownloaded(true, "ok");
            }
            foreach (var hash in hashes)
            {
                // Each entry has the form "id;hash", so "foo;abc" gives id foo and localHash abc.
                // An entry without a semicolon throws IndexOutOfRangeException here.
                var id = hash.Split(';')[0];
                var localHash = hash.Split(';')[1];
                // Recorded as Init records its manifests, so AddHashes reports what was loaded.
                loadedManifests[hash] = new ManifestFileVO() { id = id, hash = localHash };
                // Only data callbacks are counted. The last one to arrive calls
                // OnAllDataDownloaded, which builds the keyed dictionary for the multi-manifest
                // methods.
                manifestFileData.GetManifestByHash(id, localHash,
                    delegate (string data)
                    {
                        OnDataLoaded(data);
                        numHashesLoaded++;
                        if (numHashesLoaded >= hashes.Count)
                        {
                            OnAllDataDownloaded(true, "ok");
                        }
                    });

            }
        }

        /// <summary>
        /// Produces the input LoadHashes expects: one "id;hash" string for each distinct hash,
        /// using the first manifest seen with that hash. Add throws if hashDict already has an
        /// entry for this provider's id.
        /// </summary>
        public virtual void AddHashes(MatchSettingsVO settings, Dictionary<string, List<string>> hashDict)
        {
            hashDict.Add(GetDataId(), loadedManifests.Values.GroupBy(delegate (ManifestFileVO v) { return v.hash; }).Select(m => m.First().id + ";" + m.First().hash).ToList());
        }
    }
}
