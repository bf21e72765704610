using System;
using System.Collections.Generic;

namespace RalveZa
{
	/** <summary>Service for performing urgent content updates with CDN manifest files.</summary> */
	public interface IManifestFileDataProvider : IKeyedGameDataProvider<ManifestFileVO>
	{
		/** <summary>Downloads and stores a particular file into a data service.</summary> */
		void DownloadAndStoreDataFile(ManifestFileVO file, Action<UnityEngine.WWW> callback = null);
		
		/** <summary>Gets the file at the provided data id and hash. Will trigger a download if decisions deem it necessary. This will then look in the local provider for that data as its platform may provide it locally or it may look in the CDN.</summary> */
		void GetManifestByHash(string dataId, string hash, Action<string /* raw data */> callback);

		/** <summary>Gets the latest version number for a particular dataId.</summary> */
		int GetLatestVersion(string dataId);

		/** <summary>Gets the latest manifest files by datatype.</summary> */
		List<ManifestFileVO> GetLatestManifests(string dataId);
	}
}
