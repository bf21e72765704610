using System;
using System.Collections.Generic;

namespace RalveZa
{
	/**
	 * <summary>A service to configure and validate data files.</summary>
	 */
	public interface IMatchDataController
	{
		/// <summary>
		/// The callback receives the serialized hash data, a success flag and a string.
		/// </summary>
		void LoadLatestData(Action<String /* serializedHashData */, Boolean, String> callback);
		/// <summary>
		/// Serializes the data hashes for the given match settings.
		/// </summary>
		String SerializeHashes(MatchSettingsVO settings);
		/// <summary>
		/// Loads the data versions recorded in the serialized hashes.
		/// </summary>
		void LoadDataFromHashes(String serializedHashData, Action<String /* raw string data */, Boolean, String> callback);
		Dictionary<string, string> GetMatchDataVersions();
	}
}
