/*
 * Rebuilds building pieces from saved terrain state. Each building is a terrain piece paired with
 * a unit model made through UnitModelFactory. It is placed on its grid tile, attached to its owner
 * or to the match's neutral list, and registered in the inherited uid map. Init on the base class
 * must run first, because matchState supplies the grid, the neutral list and the uid counter.
 */
using strange.extensions.injector;

namespace RalveZa {
    public class BuildingModelFactory : GamePieceModelFactory<BuildingModel>, IGamePieceModelFactory<BuildingModel>, IBuildingModelFactory {

        [Inject]
        public ICurrentMatchService currentMatchService {get;set;}

        [Inject]
        public IVersionedKeyedGameDataProvider<TerrainVO> terrainData {get;set;}

        [Inject]
        public IUnitModelFactory UnitModelFactory {get;set;}   
        
        [Inject]
        public ITerrainModelFactory terrainModelFactory {get;set;}   

        public BuildingModel CreateBuildingModel(TerrainStateVO buildingState) {
            PlayerStateModel owner = null;
            // An owner index of -1 marks a neutral building; any other value is an index into
            // playerStates of the current match.
            if(buildingState.owner != -1) {
                owner = currentMatchService.currentMatch.state.playerStates[buildingState.owner];
            }

            BuildingModel building = (BuildingModel) CreateBuildingModel(buildingState.id, buildingState.unitBuildingState.id, buildingState.x, buildingState.y, owner, buildingState.uid);
            // Saved values are applied only after the model is built and placed, so they override
            // whatever the constructor set.
            building.FromStateVO(buildingState);

            return building;
        }

        private BuildingModel CreateBuildingModel(string terrain_id, string unitData, int x, int y, PlayerStateModel owner, int modelUid) {
            // The paired unit gets uid 5000 plus the building uid, so building 7 gives unit 5007,
            // and it gets an empty skin id.
            UnitModel unit = UnitModelFactory.CreateUnitModel(unitData, string.Empty, x, y, owner, 5000 + modelUid);
            TerrainVO data = terrainData.GetItemData(terrain_id);
            BuildingModel model = new BuildingModel(data, unit);
            model.uid = modelUid;

            TileModel tile = matchState.match.map.grid.GetTileAt(x, y);
            model.currentTile = tile;
            model.currentTile.terrain = model;

            if(owner != null) owner.AddBuilding(model);
            else if(matchState.neutralBuildings != null) matchState.neutralBuildings.Add(model);

            modelMap[modelUid] = model;
            return model;
        }

        protected override int currentUid
        {
            get {return matchState.nextBuildingUid;}
            set {matchState.nextBuildingUid = value;}
        }
    }
}
