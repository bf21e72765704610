namespace RalveZa
{
	/// <summary>
	/// One unit definition as the player's inventory sees it: its upgrade data, and its inventory
	/// item once the server has sent it.
	/// </summary>
	public class UnitInventoryUnitItemData
	{
		public string id;
		public UpgradeVO upgradeVO;
		public ItemVO itemVO;

		public UnitInventoryUnitItemData(string id, UpgradeVO upgradeVO)
		{
			this.id = id;
			this.upgradeVO = upgradeVO;
		}
	}
}
