namespace RalveZa
{
	/// <summary>
	/// What the player's inventory and the shop know of one unit skin. itemVO is set once the
	/// player owns it; productEntryVO and productVO once the shop lists it.
	/// </summary>
	public class UnitInventoryItemData
	{
		public ItemVO itemVO;
		public ProductEntryVO productEntryVO;
		public ProductVO productVO;
	}
}
