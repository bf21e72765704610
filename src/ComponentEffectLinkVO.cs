namespace RalveZa
{
	/// <summary>
	/// Links a component to an effect id and the EffectTargetType id it applies to.
	/// </summary>
	public class ComponentEffectLinkVO
	{
		public string effectId;
		public string target;
	}
}
