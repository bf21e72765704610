/*
 * Creates unit pieces for a match, either fresh with a newly allocated uid or from saved
 * UnitStateVO data. Each unit comes from a ComponentedUnitModel and is given its uid and skin. It
 * is then added to its owner and to the uid map, and placed on its tile unless x is -1. Restoring
 * from state also builds each loaded unit, and these carry no tile position.
 */
using strange.extensions.injector;

namespace RalveZa {
    
    public class UnitModelFactory : GamePieceModelFactory<UnitModel>, IGamePieceModelFactory<UnitModel>, IUnitModelFactory {

        [Inject]
        public ICurrentMatchService currentMatchService {get;set;}

        [Inject]
        public IComponentedUnitFactory componentedUnitFactory {get;set;}
        
        [Inject]
        public IUnitDataProvider unitData {get;set;}

        [Inject]
        public IMovementCostDataProvider movementCostDataProvider {get;set;}
        
        public UnitModel CreateUnitModel(string unitId, string skinId, int x, int y, PlayerStateModel owner) {
            return CreateUnitModel(unitId, skinId, x, y, owner, ++currentUid);
        }

        public UnitModel CreateUnitModel(string unitId, string skinId, int x, int y, PlayerStateModel owner, int modelUid) {
            // An existing uid is not replaced: the earlier unit is returned after logging, so the
            // caller may receive a unit with a different id, owner or tile than requested.
            if(modelMap.ContainsKey(modelUid)) {
                Logger.Error("There is already a unit with UID " + modelUid + " : " + modelMap[modelUid].id + " " + modelMap[modelUid].owner.id + " " + modelMap[modelUid].currentTile);
                return modelMap[modelUid];
            }

            if(!unitData.ContainsKey(unitId)) {
                Logger.Error("could not find Unit for id : " + unitId);
            }

            var componentedUnitModel = componentedUnitFactory.CreateComponentedUnit(unitId, modelUid);

            UnitModel unit = componentedUnitModel.unitModel;
            unit.uid = modelUid;
            componentedUnitModel.selectedSkinId = skinId;

            if(owner != null) owner.AddUnit(unit);

            modelMap[modelUid] = unit;
            
            // An x of -1 means the unit gets no tile, as for units loaded inside another; such a
            // unit is registered but not placed.
            if(x != -1) {
                TileModel tile = matchState.match.map.grid.GetTileAt(x, y);
                if(tile == null) {
                    Logger.Error("Could not find tile @" + x + "," + y);
                    return null;
                }
                unit.currentTile = tile;

                // If the tile already holds a unit, the new unit points at the tile but the tile
                // keeps its current occupant. Only a non-building occupant is logged as an error.
                if(unit.currentTile.unit != null) {
                    if(!unit.currentTile.unit.isBuilding){
                        Logger.Error("Trying to create a unit on top of another!"); 
                    }
                }
                else unit.currentTile.unit = unit;
            }

            return unit;
        }

        public UnitModel CreateUnitModel(UnitStateVO unitState) {
            return InitializeUnitInternal(unitState, false);
        }

        private UnitModel InitializeUnitInternal(UnitStateVO unitState, bool isLoaded) {
            // For loaded units a repeated uid is expected and is simply returned; for top-level
            // units it is logged as an error.
            if(modelMap.ContainsKey(unitState.uid)) {
               if(!isLoaded) Logger.Error("Already created a unit with id " + unitState.uid);
               else Logger.Log("Returning loaded unit " + unitState.uid + ": " + unitState.x + "," + unitState.y);
                return modelMap[unitState.uid];
            }
            if(unitState.x == -1 && !isLoaded) {
                Logger.Error("Unit that is not loaded is attempted to be created!");
                return null;
            }

            // Unlike buildings, there is no -1 check here, so unitState.owner must be a valid
            // index into playerStates.
            PlayerStateModel owner = currentMatchService.currentMatch.state.playerStates[unitState.owner];
            UnitModel unit = CreateUnitModel(unitState.id, unitState.skin, unitState.x, unitState.y, owner, unitState.uid);
            
            if(unit == null) {
                Logger.Error("Could not create unit '" + unitState.id + "'");
                return null;
            }
            unit.FromStateVO(unitState);

            // Loaded units are built after the carrier's own state is applied. Each goes through
            // this same method with isLoaded set, so nesting works at any depth.
            for(int i = 0; i < unitState.loadedUnits.Count; i++) {
                UnitStateVO loadedUnit = unitState.loadedUnits[i];
                unit.loadedUnits.Add(InitializeUnitInternal(loadedUnit, true));
            }

            return unit;
        }

        protected override int currentUid
        {
            get {return matchState.nextUnitUid;}
            set {matchState.nextUnitUid = value;}
        }
    }
}
