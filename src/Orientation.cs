namespace RalveZa
{
	/// <summary>
	/// Declaration order fixes the values: HORIZONTAL is 0 and VERTICAL is 1.
	/// </summary>
	public enum Orientation
	{
		HORIZONTAL,
		VERTICAL
	}
}
