/*
 * Places terrain pieces on the match grid, linking each model and its tile both ways and
 * registering the model under its uid. The overloads differ only in where the data and the uid
 * come from.
 */
using strange.extensions.injector;

namespace RalveZa {
    
    public class TerrainModelFactory : GamePieceModelFactory<TerrainModel>, IGamePieceModelFactory<TerrainModel>, ITerrainModelFactory {

        [Inject]
        public IVersionedKeyedGameDataProvider<TerrainVO> terrainData {get;set;}

        public TerrainModel CreateTerrainModel(TerrainStateVO terrainState) {
            return CreateTerrainModel(terrainState.id, terrainState.x, terrainState.y, terrainState.uid);
        }
        public TerrainModel CreateTerrainModel(string buildingName, int x, int y) {
            TerrainVO data = terrainData.GetItemData(buildingName);
            // The uid is allocated by pre-increment: with nextTerrainUid at 10, the model gets 11
            // and the counter is left at 11.
            return CreateTerrainModel(data, x, y, ++currentUid);
        }

        public TerrainModel CreateTerrainModel(string buildingName, int x, int y, int modelUid) {
            TerrainVO data = terrainData.GetItemData(buildingName);
            return CreateTerrainModel(data, x, y, modelUid);
        }

        public TerrainModel CreateTerrainModel(TerrainVO terrainVO, int x, int y, int modelUid) {
            TerrainModel model = new TerrainModel(terrainVO);
            model.uid = modelUid;

            TileModel tile = matchState.match.map.grid.GetTileAt(x, y);
            // A missing tile returns null before the model is linked to any tile or stored in
            // modelMap.
            if(tile == null) {
                Logger.Error("Could not find tile @" + x + "," + y);
                return null;
            }
            model.currentTile = tile;
            model.currentTile.terrain = model;

            modelMap[modelUid] = model;
            return model;
        }

        protected override int currentUid
        {
            get {return matchState.nextTerrainUid;}
            set {matchState.nextTerrainUid = value;}
        }
    }
}
