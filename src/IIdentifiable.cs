namespace RalveZa
{
	/// <summary>
	/// Data items that keyed game data providers store by their id.
	/// </summary>
	public interface IIdentifiable
	{
		string id { get; set; }
	}
}
