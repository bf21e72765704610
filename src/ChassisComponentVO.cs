namespace RalveZa
{
	/// <summary>
	/// The unit's chassis: its type and the base health and armor it gives.
	/// </summary>
	public class ChassisComponentVO : ComponentVO
	{
		public string chassis_type;
		public int health;
		public int armor;
		public int value_max;
	}
}
