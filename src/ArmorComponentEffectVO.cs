namespace RalveZa
{
	/// <summary>
	/// Effect "armor": adds armor to the target.
	/// </summary>
	public class ArmorComponentEffectVO : ComponentEffectVO
	{
		public int armor;
	}
}
