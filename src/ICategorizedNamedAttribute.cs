namespace RalveZa
{
	/**
	 * <summary>Interface representing an object that has an NamedAttribute as well as an assigned category.</summary>
	 */
	public interface ICategorizedNamedAttribute : INamedAttribute
	{
		/**
		 * <summary>Gets the category of the named attribute.</summary>
		 * <return>The name of the attribute category.</return>
		 */
		string category { get; }
	}
}
