namespace RalveZa
{
	/// <summary>
	/// Effect "displacement": pushes the target by a number of tiles.
	/// </summary>
	public class DisplacementComponentEffectVO : ComponentEffectVO
	{
		public int distance;
	}
}
