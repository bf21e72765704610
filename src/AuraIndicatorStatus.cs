namespace RalveZa
{
	/** <summary>The net relationship of aura emitters affecting a unit.</summary> */
	public enum AuraIndicatorStatus
	{
		/// <summary>
		/// NONE is the default value 0; BOTH means friendly and enemy emitters both apply.
		/// </summary>
		NONE,
		FRIENDLY,
		ENEMY,
		BOTH
	}
}
