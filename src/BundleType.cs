namespace RalveZa
{
	/// <summary>
	/// Kind of shop bundle a buy button sells.
	/// </summary>
	public enum BundleType
	{
		BUNDLE_BOUGHT,
		UNIT_DRAVAVIK_BOUGHT
	}
}
