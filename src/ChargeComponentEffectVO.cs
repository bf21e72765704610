namespace RalveZa
{
	/// <summary>
	/// Effect "charge": multiplies the damage of the charge.
	/// </summary>
	public class ChargeComponentEffectVO : ComponentEffectVO
	{
		public int damage_multiplier;
	}
}
