/*
 * Combines the keyed and list game data provider interfaces for TItemData. It adds loading from
 * string hash lists with a bool-and-string completion callback, and hash collection from match
 * settings.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
    public interface IVersionedKeyedGameDataProvider<TItemData> : IGameDataProvider, IKeyedGameDataProvider<TItemData>, IGameDataProvider<List<TItemData>>
    {
        void LoadFromHashes(Dictionary<string, List<string>> hashDict, Action<bool, string> completeCallback);
        void AddHashes(MatchSettingsVO settings, Dictionary<string, List<string>> hashDict);
    }
}
