/*
 * Keeps local copies of remote data files in step with a data manifest. Init reads the manifest
 * bundled in streaming assets and indexes the files already saved in the persistent data folder by
 * file name. It then hands control to base.Init with CheckCompleteStatus as its completion
 * handler. The loaded manifest, read directly or reached through an environment descriptor, is
 * compared by hash against both local sets: matching files get a localPath, and the rest are
 * downloaded and saved. remoteFilesCount and remoteFilesLocalCount count the expected and finished
 * steps, and allCompleteCallback fires once when they meet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using RalveZa.Utils;

namespace RalveZa {

	public class ManifestFileDataProvider : AbstractKeyedGameDataProvider<ManifestFileVO>, IManifestFileDataProvider
	{
		public static readonly string environment = "client";
		public static readonly string environmentsDirName = "environments";
        public static readonly string manifestsDirName = "manifests";
        public static readonly string dataDirName = "data";
		public static readonly string[] dataExtensions = new string[]{"json", "csv", "properties" };

		/// <summary>
		/// A full manifest URL in GameProperties wins; otherwise this builds dataBaseUrl +
		/// "environments/" + branch + "/client.json", so branch "main" gives
		/// "environments/main/client.json" after the base URL.
		/// </summary>
		public static string remoteEnvironmentPath {
			get {
                string fullDataManifestUrl = GameProperties.dataManifestUrl;
                if (!string.IsNullOrEmpty(fullDataManifestUrl)) {
                    return fullDataManifestUrl;
                }

                return GameProperties.dataBaseUrl + environmentsDirName + "/" + GameProperties.dataBranch + "/" + environment + ".json";
			}
		}

		
		
				
		public static readonly string streamingAssetsManifestsDirPath = Application.streamingAssetsPath + "/" + manifestsDirName;
		public static readonly string streamingAssetsManifestPath = streamingAssetsManifestsDirPath + "/"  + environment + ".json";
		public static readonly string streamingAssetsDataDirPath = Application.streamingAssetsPath + "/" + dataDirName;
		
		public static readonly string persistentDataDirPath = Application.persistentDataPath + "/" + dataDirName;
		
		
		protected string localManifestData;
		protected List<ManifestFileVO> localParsedData;
		protected Dictionary<string, ManifestFileVO> localKeyedData;
        protected Dictionary<string, List<string>> localStreamingAssetsHashesDict;
        protected Dictionary<string, List<string>> localPersistentDataHashesDict;

		/// <summary>
		/// Steps expected before reporting: one for the local manifest, one more when a remote
		/// environment descriptor is followed, plus one for each file to download.
		/// </summary>
		protected int remoteFilesCount;
		protected int remoteFilesLocalCount;
		/// <summary>
		/// Holds the first failure status seen, so a later success cannot hide it.
		/// </summary>
		private string failedStatus;
		
		public override void Init(GameDataType gameDataType, Action<bool, string> completeCallback = null) {
			this.allCompleteCallback = completeCallback;

			// Runs only after the bundled manifest has been parsed and the saved files indexed, so
			// ReconcileDataFiles can rely on both.
			Action prepFilesCompleteCallback = () => {
				if (!Directory.Exists(persistentDataDirPath)) {
					Directory.CreateDirectory(persistentDataDirPath);
					localPersistentDataHashesDict = new Dictionary<string, List<string>>();
				} else {
					// Indexes saved data files by name without extension, and ReconcileDataFiles
					// matches those names against manifest hashes.
					var persistentDataFilePaths = FileUtil.GetFilesRecursive(persistentDataDirPath, "*.*", null).Where(file => file.ToLower().EndsWith(dataExtensions)).ToList();
					localPersistentDataHashesDict = CreateFileDict(persistentDataFilePaths);
				}
				remoteFilesCount++; // Remove local manifest with extra count
				base.Init(gameDataType, CheckCompleteStatus);
			};
			
			// Only a synchronous throw is caught here; a failed asynchronous read reports through
			// the completion callback itself.
			try {
				LoadLocalManifest(prepFilesCompleteCallback);
			} catch (FileNotFoundException ex) {
				Logger.Error(ex.Message);
				if (completeCallback != null) {
					completeCallback(false, ex.Message);
				}
			}
		}
		
		protected override Dictionary<string, ManifestFileVO> CreateKeyedData(List<ManifestFileVO> parsedData=null) {
			parsedData = parsedData == null ? this.parsedData : parsedData;
			
			Dictionary<string, ManifestFileVO> keyedData = new Dictionary<string, ManifestFileVO>();

			if (parsedData == null || parsedData.Count == 0) {
				return keyedData;
			}

			foreach (ManifestFileVO data in parsedData) {
				string key = data.key;

				if (keyedData.ContainsKey(key)) {
					Logger.Error("Duplicate key : " + key + " for type : ManifestFileVO");
					continue;
				}

				keyedData.Add(key, data);
			}
			
			return keyedData;
		}
		
		protected void LoadLocalManifest(Action callback) {
			string localManifestPath = streamingAssetsManifestPath;
			// On a read error the caller is told once and allCompleteCallback is cleared; callback
			// is not run, so base.Init never starts.
			Action<WWW> wwwCallback = (www) => {
				if (www.error != null) {
					Logger.Error(www.error);
					if (allCompleteCallback != null) {
						allCompleteCallback(false, www.error);
						allCompleteCallback = null;
					}
					return;
				}

				localManifestData = www.text;
				ManifestVO<ManifestFileVO> manifest = JsonConvert.DeserializeObject<ManifestVO<ManifestFileVO>>(localManifestData);
				localParsedData = manifest.files;
				localKeyedData = CreateKeyedData(localParsedData);
				
				callback();
			};
			
			executor.Execute(LoadWWWUrl(localManifestPath, wwwCallback));
		}
		
		protected override void LoadLatestFileData(string dataId, Action<string> dataLoadedCallback) {
			// localManifestData is set only by a successful LoadLocalManifest, so this branch
			// catches a load that starts before Init has finished.
			if (localManifestData == null) {
				var msg = "Could not find local manifest file.";
				Logger.Error(msg);
				if (completeCallback != null) {
					completeCallback(false, msg);
				}
				return;
			}
			
			// With the Manual load method, the bundled manifest text stands in for the latest file
			// data, and success is reported after the callback runs.
			dataLoadedCallback(localManifestData);
			
			if (completeCallback != null) {
				completeCallback(true, "ok");
			}
		}
		
		
		protected override void OnDataLoaded(string data) {
			
			Action<string> parseFilesCallback = (serializedData) => {
				rawData = data;
				ManifestVO<ManifestFileVO> manifest = JsonConvert.DeserializeObject<ManifestVO<ManifestFileVO>>(serializedData);
				parsedData = manifest.files;
				keyedData = CreateKeyedData();
				
				ReconcileDataFiles();
			};

			// FILE type parses the text as the file manifest; otherwise the text is an environment
			// descriptor whose path, appended to dataBaseUrl, names the manifest to load next, and
			// that adds one expected step.
			if (gameDataType == GameDataType.FILE) {
				parseFilesCallback(data);
			} else {
				ManifestFileVO remoteEnvironmentmanifest = JsonConvert.DeserializeObject<ManifestFileVO>(data);
				remoteFilesCount++; // Remove local manifest with extra count

				var remoteManifestPath = GameProperties.dataBaseUrl + remoteEnvironmentmanifest.path;
				
				LoadData(remoteManifestPath, parseFilesCallback);
			}
		}

		protected void ReconcileDataFiles() {
			// A file listed in both local sets gets the persistent path, since that loop runs
			// second; only files found in neither set are downloaded and counted.
			var localHashes = new HashSet<string>(localParsedData.Select(file => file.hash));
			
			List<ManifestFileVO> localStreamingAssetsFiles = parsedData.Where(file => localHashes.Contains(file.hash)).ToList();
			List<ManifestFileVO> remoteFiles = parsedData.Where(file => !localHashes.Contains(file.hash) && !localPersistentDataHashesDict.ContainsKey(file.hash)).ToList();
			List<ManifestFileVO> localPersistentFiles = parsedData.Where(file => localPersistentDataHashesDict.ContainsKey(file.hash)).ToList();
			
			// Added before any download starts, so early completions cannot reach the total too
			// soon.
			remoteFilesCount += remoteFiles.Count;
			
			foreach (var mf in localStreamingAssetsFiles) {
				mf.localPath = streamingAssetsDataDirPath + "/" + mf.outputPath;
			}

			foreach (var mf in localPersistentFiles) {
				mf.localPath = persistentDataDirPath + "/" + mf.outputPath;
			}

			Logger.Log("Local Streaming Files: " + localStreamingAssetsFiles.Count, GameLoggerLevel.DATA_PROVIDER);
			Logger.Log("Local Persistent Files: " + localPersistentFiles.Count, GameLoggerLevel.DATA_PROVIDER);
			Logger.Log("Remote Files: " + remoteFiles.Count, GameLoggerLevel.DATA_PROVIDER);
			
			
			foreach (var mf in remoteFiles) {
				DownloadAndStoreDataFile(mf);
			}
		}

		/// <summary>
		/// Each completion, whether success or failure, counts one step in CheckCompleteStatus
		/// before the optional callback sees the raw response.
		/// </summary>
		public void DownloadAndStoreDataFile(ManifestFileVO file, System.Action<WWW> callback=null) {
			
			Action<WWW> remoteDownloadCompleteCallback = (www) => {
				if (www.error == null) {
					StoreDataFile(file, www);
					CheckCompleteStatus(true, "ok");
				} else {
					CheckCompleteStatus(false, www.error);
				}
				
				if (callback != null) {
					callback(www);
				}
			};
			
			DownloadDataFile(file, remoteDownloadCompleteCallback);
		}
		
		
		public void GetManifestByHash(string id, string hash, Action<string> callback) {
			// Reuses a known entry with the same id and hash; otherwise it fetches dataBaseUrl +
			// "data/" + id + "/" + hash + ".json" directly.
			ManifestFileVO mf = keyedData.Values.FirstOrDefault(mfX => mfX.hash == hash && mfX.id == id);
			if (mf != null) {
				LoadManifestFile(callback, mf, false);
			} else {
				string fileToDownload = GameProperties.dataBaseUrl + "data/" + id + "/" + hash + ".json";
				Logger.Log("Loading: " + fileToDownload);
				executor.Execute(LoadWWWData(fileToDownload, callback));
			}
		}

        public int GetLatestVersion(string dataId) {
            // Takes the highest version among keys that start with dataId; when no key matches,
            // Aggregate throws InvalidOperationException.
            return keyedData.Where(kvp => kvp.Key.StartsWith(dataId)).Select(
                k => k.Value.version).Aggregate((curr, next) => Math.Max(curr, next)
            );
        }

        public List<ManifestFileVO> GetLatestManifests(string dataId) {
            string pattern = dataId.Replace("*", ".*");
            
            return parsedData.Where(mf => Regex.IsMatch(mf.path, pattern)).ToList();
        }

		private int GetVersionFromKey(string key) {
			var regex = new Regex(@"^(.*)\.(?<version>\d*)\.(?<variation>\w*)$");
			var match = regex.Match(key);
			return int.Parse(match.Groups["version"].Value);
		}
		
		protected void DownloadDataFile(ManifestFileVO file, Action<WWW> callback) {
			Logger.Log("Download: " + file.id, GameLoggerLevel.DATA_PROVIDER);
			var remoteFileUrl = GameProperties.dataBaseUrl + file.path;
			executor.Execute(LoadWWWUrl(remoteFileUrl, callback));
		}
		
		protected void StoreDataFile(ManifestFileVO file, WWW www) {
			
			// Saves the file under the persistent folder at its outputPath, creating folders as
			// needed, and localPath records where the copy lives.
			string localPersistentFilePath = persistentDataDirPath + "/" + file.outputPath;
			
			string localDir = Path.GetDirectoryName(localPersistentFilePath);
			if (!Directory.Exists(localDir)) {
				Directory.CreateDirectory(localDir);
			}
			
			File.WriteAllText(localPersistentFilePath, www.text);
			file.localPath = localPersistentFilePath;
		}
		
		protected override void CheckCompleteStatus(bool ok = true, string status = "") {
			// Every report counts as one step; for example, with remoteFilesCount at 4, the fourth
			// call reports to the caller.
			remoteFilesLocalCount++;
			if (!ok && failedStatus == null) {
				failedStatus = status;
			}
			// Uses >= and clears the callback, so only the first completion reaches the caller and
			// any earlier failed report wins over a later success.
			if (remoteFilesLocalCount >= remoteFilesCount) {
				if (allCompleteCallback != null) {
					allCompleteCallback(ok && failedStatus == null, failedStatus ?? status);
					allCompleteCallback = null;
				}
			}
		}
		
		protected override string GetDataId () {
			// FILE type uses the bare name "client"; otherwise it uses the remote environment
			// descriptor URL.
			return gameDataType == GameDataType.FILE ? environment : remoteEnvironmentPath;
		}
		
		protected override DataLoadMethod GetDataLoadMethod () {
			return DataLoadMethod.Manual;
		}
		
		public static Dictionary<string, List<string>> CreateFileDict(List<string> files) {
			// Groups paths by file name without extension, so "data/loot/ab12.json" and
			// "data/x/ab12.csv" both go under "ab12".
			Dictionary<string, List<string>> hashDict = new Dictionary<string, List<string>>();
			foreach (var file in files) {
				string filename = Path.GetFileNameWithoutExtension(file);
				if (hashDict.ContainsKey(filename)) {
					hashDict[filename].Push(file);

				} else {
					var outputFileList = new List<string>();
					outputFileList.Push(file);
					hashDict.Add(filename, outputFileList);
				}
			}
			
			return hashDict;
		}
	}
}
