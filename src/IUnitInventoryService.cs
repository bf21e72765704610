/*
 * Declares the unit inventory. It has an Init method and string-keyed dictionaries of owned
 * componented models. It also holds data lookups for units and skins, a sorted list of skin ids,
 * global max stats, and selected-skin setting.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public interface IUnitInventoryService
    {
        void Init();

        Dictionary<string, ComponentedUnitModel> ownedBuildings { get; }
        Dictionary<string, ComponentedUnitModel> ownedSensos { get; }
        Dictionary<string, ComponentedUnitModel> ownedUnits { get; }
        Dictionary<string, UnitInventoryUnitItemData> unitDataLookup { get; }
        Dictionary<string, UnitInventoryItemData> skinDataLookup { get; }
        List<string> sortedSkinIds { get; }

        /// <summary>
        /// Returns a dictionary of lists, so one call yields the given units grouped under string
        /// keys for a building type.
        /// </summary>
        Dictionary<string, List<ComponentedUnitModel>> FilterAndSortUnitsByBuilding(string buildingType,
            List<ComponentedUnitModel> unitModels);

        bool OwnsAnySkins(ComponentedUnitVO unitVO);

        ComponentedUnitModel currentDravavik { get; }
        UnitMaxStatsGlobal unitMaxStatsGlobal { get; }

        void SetSelectedSkin(string selectedSkinId);
    }
}
