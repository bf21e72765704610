namespace RalveZa
{
	/// <summary>
	/// Base unit stats: chassis type, health and armor.
	/// </summary>
	public class UnitComponentVO : ComponentVO
	{
		public string chassis_type;
		public int health;
		public int armor;
	}
}
