namespace RalveZa
{
	/// <summary>
	/// Effect "attack-damage": changes the target's attack damage bonus.
	/// </summary>
	public class AttackDamageComponentEffectVO : ComponentEffectVO
	{
		public int percent;
	}
}
