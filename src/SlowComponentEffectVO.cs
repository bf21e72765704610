namespace RalveZa
{
	/// <summary>
	/// Effect "slow": changes the target's move points.
	/// </summary>
	public class SlowComponentEffectVO : ComponentEffectVO
	{
		public int move_points;
	}
}
