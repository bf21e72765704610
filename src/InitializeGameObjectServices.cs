/*
 * Calls Init on the four GameObject services for units, buildings, loot and terrain, in that
 * order. Commands that look up or destroy unit GameObjects, such as DestroyUnitCommand, go through
 * the unit service.
 */
using strange.extensions.command.impl;

namespace RalveZa {
	public class InitializeGameObjectServices : Command {
		[Inject]
		public IGameObjectService<UnitModel> unitGameObjectService { get; set; }
		[Inject]
		public IGameObjectService<BuildingModel> buildingGameObjectService { get; set; }
		[Inject]
		public IGameObjectService<LootModel> lootGameObjectService { get; set; }
		[Inject]
		public IGameObjectService<TerrainModel> terrainGameObjectService { get; set; }

		public override void Execute() {
			unitGameObjectService.Init();
			buildingGameObjectService.Init();
			lootGameObjectService.Init();
			terrainGameObjectService.Init();
		}
	}
}
