/*
 * Loads the PvP map list, several items per manifest, keyed by map id. Verify drops every entry
 * whose key is not found in the injected map data and logs each one it drops.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class PvpMapDataProvider : AbstractVersionedKeyedGameDataProvider<PvpMapVO>
	{
		[Inject]
		public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }

		public override void Verify()
		{
			// Missing keys are gathered into a list first, because removing from a dictionary
			// while enumerating it throws.
			List<string> missingMaps = keyedData.Where(pair => !mapData.ContainsKey(pair.Key)).Select(pair => pair.Key).ToList();
			foreach (string missingMap in missingMaps)
			{
				PvpMapVO pvpVo = keyedData[missingMap];
				keyedData.Remove(missingMap);
				// The entry is removed from both collections so the keyed and list views stay in
				// step.
				parsedData.Remove(pvpVo);
				Logger.Error("Map '" + missingMap + "' does not exist but is still referenced in PvpMap list.");
			}
		}

		protected override string GetDataId()
		{
			return "pvp-map";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.MultipleItemsPerManifest;
		}
	}
}
