namespace RalveZa
{
	/// <summary>
	/// Lets the unit pick up loot at the given rate.
	/// </summary>
	public class LootComponentVO : ActionComponentVO
	{
		public int loot_rate;
	}
}
