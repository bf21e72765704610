namespace RalveZa
{
	/**
	 * <summary>A service for creating ComponentEffect models</summary>
	 */
	public interface IComponentEffectFactory
	{
		/**
		 * <summary>Updates the cache of the IComponentEffectFactory</summary>
		 */
		void UpdateCache();

		/**
		 * <summary>Creates an ComponentEffect model of the type provided</summary>
		 * <return>The created ComponentEffect model</return>
		 */
		IComponentEffectModel GetEffect(string effectId);

		/**
		 * <summary>Gets the ComponentEffect model of the type provided</summary>
		 * <return>The created ComponentEffect model</return>
		 */
		IComponentEffectModel GetEffectType(string effectType);
	}
}
