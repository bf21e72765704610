namespace RalveZa
{
	/// <summary>
	/// Adds attack power to the unit.
	/// </summary>
	public class AttackPowerComponentVO : ComponentVO
	{
		public int attack_power;
	}
}
