namespace RalveZa
{
	/// <summary>
	/// Adds health to the unit.
	/// </summary>
	public class HealthComponentVO : ComponentVO
	{
		public int health;
	}
}
