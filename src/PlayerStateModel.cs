/*
 * Holds one player's live match data, built from a PlayerStateVO and written back by ToVO. That
 * data covers funds, units, buildings, objective progress, stats and fog-of-war vision. Ownership
 * is kept in both directions: the Add methods set the owner on the unit or building, and the
 * remove methods check that owner before touching the lists. AddUnit keeps units flagged as
 * buildings out of units; they are reached through their building's associatedUnitBuilding, and
 * destroying one removes its building too.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    public class PlayerStateModel : IModel
    {
        public static PlayerStateModel NEUTRAL_UNIT_OWNER = null;

        public PlayerStateModel(string id, PlayerStateVO vo, PlayerMatchSettingsModel settingsVo)
        {
            this.vo = vo;
            matchSettings = settingsVo;
            this.id = id;

            // Every player starts as Neutral until something assigns team.
            team = PlayerTeam.Neutral;
            funds = vo.funds;
            // The list is shared with the VO, not copied, and ToVO hands the same list back.
            hqDeployedUnits = vo.hqDeployedUnits;
            units = new List<UnitModel>();
            buildings = new List<BuildingModel>();
            vision = new FogOfWarVision(this);
            stats = new MatchPlayerStatsModel(vo.stats);
            fundsIncome = vo.fundsIncome;
            objectivesBonusPoints = vo.objectivesBonusPoints;
            customStateData = vo.custom_state_data;
            selectedCeoUnitID = vo.selectedCeoUnitID;

            // Each ObjectiveStateVO becomes a model; vo.objectiveStates must be non-null for
            // ConvertAll to be called.
            objectiveStates = vo.objectiveStates.ConvertAll<ObjectiveStateModel>( (ObjectiveStateVO stateVo) =>
                {
                    return new ObjectiveStateModel(stateVo);
                });
        }

        public PlayerStateVO vo { get; private set; }
        public PlayerMatchSettingsModel matchSettings { get; private set; }
        public string id { get; private set; }
        public PlayerTeam team { get; set; }
        public int funds { get; set; }
        public int objectivesBonusPoints { get; set; }
        public string customStateData { get; set; }
        public List<string> hqDeployedUnits { get; set; }
        /// <summary>
        /// Never set in the constructor, so it stays null until something assigns it.
        /// </summary>
        public List<TileModel> paintedTiles { get; set; }
        public List<UnitModel> units { get; private set; }
        public List<BuildingModel> buildings { get; private set; }

        public MatchPlayerStatsModel stats { get; private set; }
        public string selectedCeoUnitID { get; set; }
        public int accumulatedResponseReward { get; set; }
        public List<ObjectiveStateModel> objectiveStates { get; private set; }
        public int fundsIncome { get; set; }

        public FogOfWarVision vision { get; private set; }

        public bool IsTileVisible(TileModel tile) {
            // Reads this tile's visibility flag from the player's vision.
            return vision[tile];
        }

        /// <summary>
        /// Counts the units added through AddUnit minus those removed by DestroyUnit or
        /// RemoveBuilding.
        /// </summary>
        public int GetNumberOfAliveUnits() {
            return units.Count;
        }
        
        /// <summary>
        /// Returns the live list, not a copy, so a caller that adds or removes entries changes this
        /// player's state.
        /// </summary>
        public List<UnitModel> GetAliveUnits() {
            return units;
        }

        public void DestroyUnit(UnitModel unit)
        {
            // A unit owned by another player is left untouched, with only a warning.
            if (unit.owner != this) {
                Logger.Warn("Trying to destroy a unit that is not owned by player" + unit);
                return;
            }
            
            // A building unit is removed through RemoveBuilding, using the terrain of its current
            // tile.
            if ( unit.isBuilding == true)
            {
                RemoveBuilding(unit.currentTile.terrain as BuildingModel);
            }

            // Clearing the tile's reference frees the tile for other units.
            if (unit.currentTile != null) {
                unit.currentTile.unit = null;
            }

            units.Remove(unit);
        }
        
        public void RemoveBuilding(BuildingModel building)
        {
            if (building.owner != this) {
                Logger.Warn("Trying to remove a building that is not owned by player" + building);
                return;
            }
            buildings.Remove(building);
            // Also drops the building's own unit from units.
            if (building.associatedUnitBuilding != null) {
                units.Remove(building.associatedUnitBuilding);
            }
        }

        public bool HasHq
        {
            // True when at least one owned building has the id hq.
            get { return GetBuildingsWithId("hq").Count > 0; }
        }

        public List<BuildingModel> GetHqs()
        {
            return GetBuildingsWithId("hq");
        }

        public List<BuildingModel> GetBuildingsWithId(string buildingId)
        {
            // Builds a new list on each call, so callers may change it freely.
            return buildings.Where(bm => bm.id == buildingId).ToList();
        }

        public List<UnitModel> GetAllUnitsWithId(string unitType)
        {
            return GetAliveUnits().Where(unit => unit.id == unitType).ToList();
        }

        public List<UnitModel> GetAllUnitsOfClass(string unitClass)
        {
            return GetAliveUnits().Where(unit => unit.unitClass == unitClass).ToList();
        }

        public List<UnitModel> GetUnitsOfChassisType(string chassisType)
        {
            return GetAliveUnits().Where(unit => unit.chassisType == chassisType).ToList();
        }

        public override string ToString()
        {
            return id;
        }

        public void AddBuilding(BuildingModel capturingBuilding)
        {
            // Sets the new owner on the building, and on its unit if there is one.
            capturingBuilding.owner = this;
            buildings.Add(capturingBuilding);
            if (capturingBuilding.associatedUnitBuilding != null) {
                capturingBuilding.associatedUnitBuilding.owner = this;
            }
        }

        public void AddUnit(UnitModel unit) {
            unit.owner = this;
            // Building units get this owner but stay out of units, which matches how
            // RemoveBuilding handles them.
            if (!unit.isBuilding) {
                units.Add(unit);
            }
        }

        public PlayerStateVO ToVO()
        {
            PlayerStateVO vo = new PlayerStateVO();
            vo.funds = funds;
            vo.hqDeployedUnits = hqDeployedUnits;
            vo.stats = stats.ToVO();
            vo.fundsIncome = fundsIncome;
            vo.objectivesBonusPoints = objectivesBonusPoints;
            // A null paintedTiles list is saved as an empty id list.
            vo.paintedTileIds = paintedTiles == null ? new List<int>() : paintedTiles.ConvertAll<int>((TileModel t) => t.uid);
            vo.selectedCeoUnitID = selectedCeoUnitID;
            // Objective states are converted to fresh VOs, whereas hqDeployedUnits above is passed
            // on as the same list.
            vo.objectiveStates = objectiveStates.ConvertAll<ObjectiveStateVO>((ObjectiveStateModel state) => { return state.ToStateVO(); });
            vo.custom_state_data = customStateData;
            return vo;
        }

    }
}
