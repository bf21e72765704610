namespace RalveZa
{
	/// <summary>
	/// Effect "dot": damage when applied, then a burn on each of the target's turns.
	/// </summary>
	public class DamageOverTimeComponentEffectVO : ComponentEffectVO
	{
		public int damage_initial;
		public int damage_burn;
	}
}
