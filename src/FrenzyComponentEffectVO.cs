namespace RalveZa
{
	/// <summary>
	/// Effect "frenzy": gives the target bonus actions.
	/// </summary>
	public class FrenzyComponentEffectVO : ComponentEffectVO
	{
		public int bonus_actions;
	}
}
