namespace RalveZa
{
	/// <summary>
	/// Effect "stun": the target cannot act; it has no fields of its own.
	/// </summary>
	public class StunComponentEffectVO : ComponentEffectVO
	{
	}
}
