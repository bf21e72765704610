using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Map files are matched by path pattern, one item per manifest file.
	/// </summary>
	public class MapDataProvider : AbstractVersionedKeyedGameDataProvider<MapVO>
	{
		protected override string GetDataId() {
			return "/map/*";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.OneItemPerManifest;
		}
	}
}
