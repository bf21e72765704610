/*
 * Data row for a loot type, with funds and capture HP.
 */
namespace RalveZa
{
	public class LootVO : IIdentifiable
	{
		public string id { get; set; }

		public string name;
		public string description;

		public string asset_linkage;

		public int funds;
		public int loot_hp;
	}
}
