/*
 * Game piece factory that also builds a building model from a terrain state record.
 */
namespace RalveZa
{	
	public interface IBuildingModelFactory : IGamePieceModelFactory<BuildingModel>
	{
		BuildingModel CreateBuildingModel(TerrainStateVO buildingState);
	}
}
