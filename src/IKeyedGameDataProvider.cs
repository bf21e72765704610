using System;
using System.Collections.Generic;

namespace RalveZa 
{
	/**
	 * <summary>A service which provides data stored in a lookup format, like a Dictionary or the client-server
	 * Manifest service.</summary>
	 */
	public interface IKeyedGameDataProvider<TItemData> : IGameDataProvider, IGameDataProvider<List<TItemData>> {
		/// <summary>
		/// The indexer performs the same keyed lookup.
		/// </summary>
		TItemData GetItemData(String key);
		TItemData this[String key] { get; }
		TItemData GetRandomItemData();

		bool ContainsKey(String key);
		
		/// <summary>
		/// Returns void, so callers must inspect value to see whether the key was found.
		/// </summary>
		void TryGetValue(String key, out TItemData value);
		
		Dictionary<String, TItemData> GetKeyedData();
		List<TItemData> GetListData();

		/// <summary>
		/// Checks that the loaded data is consistent.
		/// </summary>
		void Verify();
	}
}
