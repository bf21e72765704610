/*
 * Builds loot models from loot state records within a match, with setup and cleanup calls.
 */
namespace RalveZa
{
	public interface ILootModelFactory
	{
		void Init(MatchStateModel matchState);
		LootModel CreateLootModel(LootStateVO lootState);
		void CleanUp();
	}
}
