using UnityEngine;

namespace RalveZa
{
    /// <summary>
	/// Game data for crafting configuration.
    /// </summary>
    public class CraftingConfigDataProvider : AbstractGameDataProvider<CraftingConfigVO>
    {
        /// <summary>
        /// Loaded through the FILE or WWW path under this data id.
        /// </summary>
        protected override string GetDataId()
        {
            return "crafting-config";
        }
    }
}
