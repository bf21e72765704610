/*
 * Creates a loot pickup on a chosen tile while the match is running. Execute builds a loot state
 * whose id is "loot_" plus the Amount parameter and whose coordinates come from the Tile
 * parameter. The injected factory turns that state into a LootModel, and the action then waits on
 * the loot game-object service until the pickup's view has been spawned at the tile's world
 * position on the Loot grid layer.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("AddLoot", "Add Loot", "Unit", "Adds loot to a specific tile.",
        "Add loot of amount ({0}) at ({1})")]
    public class CreateLootTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Amount")]
        int typeAmt
        {
            get { return GetParamValue<int>(0); }
        }

        [TriggerParam(1, "Tile")]
        TileModel tile
        {
            get { return GetParamValue<TileModel>(1); }
        }

        [Inject]
        public ILootModelFactory lootModelFactory { get; set; }

        [Inject]
        public IGameObjectService<LootModel> lootGameObjectService { get; set; }

        [Inject]
        public IMatchGridService gridService { get; set; }

        public override IEnumerator Execute()
        {
            // The id is built from the amount alone, so an Amount of 50 gives "loot_50" whichever
            // tile is chosen.
            string typeName = "loot_" + this.typeAmt;
            LootStateVO newLootState = new LootStateVO { id = typeName, x = this.tile.position.x, y = this.tile.position.y };
            LootModel lootModel = this.lootModelFactory.CreateLootModel(newLootState);

            CreateGameObjectRequest<LootModel> lootRequest = new CreateGameObjectRequest<LootModel>(lootModel, true, false);
            // The world position comes from the model's currentTile, not from the parameter tile,
            // so it follows wherever the factory placed the loot.
            lootRequest.initialPosition = this.gridService.TileToWorld(lootModel.currentTile.position, MatchGridLayer.Loot);

            // Yielding the nested coroutine keeps this trigger blocked until the game object
            // exists.
            yield return StartCoroutine(this.lootGameObjectService.CreateNewGameObject(lootRequest));
        }
    }
}
