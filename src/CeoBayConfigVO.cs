namespace RalveZa
{
	/// <summary>
	/// One entry of the "ceo-bay-config" data, keyed by id.
	/// </summary>
	public class CeoBayConfigVO : IIdentifiable
	{
		public string id { get; set; }
	}
}
