namespace RalveZa
{
	/// <summary>
	/// Keyed access to the "upgrade" data, by the id of the unit an upgrade leads to.
	/// </summary>
	public interface IUpgradeDataProvider : IKeyedGameDataProvider<UpgradeVO>
	{
	}
}
