namespace RalveZa
{
    /// <summary>
    /// Builds terrain models from saved state or from a building name and position.
    /// </summary>
    public interface ITerrainModelFactory : IGamePieceModelFactory<TerrainModel>
    {
        TerrainModel CreateTerrainModel(TerrainStateVO terrainState);
        TerrainModel CreateTerrainModel(string buildingName, int x, int y);
        /// <summary>
        /// modelUid assigns a given id, for example to rebuild the same model from saved data.
        /// </summary>
        TerrainModel CreateTerrainModel(string buildingName, int x, int y, int modelUid);
    }
}
