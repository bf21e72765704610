namespace RalveZa
{
	/// <summary>
	/// Keyed access to the "ceo-bay-config" data.
	/// </summary>
	public interface ICeoBayDataProvider : IKeyedGameDataProvider<CeoBayConfigVO>
	{
	}
}
