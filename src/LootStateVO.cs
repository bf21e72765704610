/*
 * Plain state record for a loot item: identity, position and hit points.
 */
namespace RalveZa
{
	public class LootStateVO
	{
		public int uid;

		public string id;

		public int x;

		public int y;

		public int hp;

		public LootStateVO()
		{
		}
	}
}
