/*
 * Declares a unit data source that joins keyed, versioned and list providers of ComponentedUnitVO
 * with ComponentedUnitModel maps for all units, sensos, buildings and army units.
 */
using System.Collections.Generic;
using RalveZa;

public interface IUnitDataProvider : IKeyedGameDataProvider<ComponentedUnitVO>, IVersionedKeyedGameDataProvider<ComponentedUnitVO>, IGameDataProvider, IGameDataProvider<List<ComponentedUnitVO>>
{
    Dictionary<string, ComponentedUnitModel> allUnitModels { get; }
    Dictionary<string, ComponentedUnitModel> allSensos { get; }
    Dictionary<string, ComponentedUnitModel> allBuildings { get; }
    Dictionary<string, ComponentedUnitModel> allArmyUnits { get; }
    /// <summary>
    /// Maps a string key to a model paired with a second string.
    /// </summary>
    Dictionary<string, KeyValuePair<ComponentedUnitModel, string>> skinVisualLookup { get; }

    List<ComponentedUnitVO> GetUnitVOListForClass(string unitClass);
    /// <summary>
    /// Gives the one VO matching both a unit class and a level.
    /// </summary>
    ComponentedUnitVO GetUnitVOForClassAndLevel(string unitClass, int level);
}
