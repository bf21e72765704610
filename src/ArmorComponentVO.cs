namespace RalveZa
{
	/// <summary>
	/// Adds armor to the unit.
	/// </summary>
	public class ArmorComponentVO : ComponentVO
	{
		public int armor;
	}
}
