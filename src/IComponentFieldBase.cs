namespace RalveZa
{
	/**
	 * <summary>Interface for attribute classes sending initialization to components.</summary>
	 */
	public interface IComponentFieldBase
	{
		/** <summary>Function in which to put all component-specific logic for adding extra fields.</summary> */
	    void AddStateFields(ComponentStateFieldContainer stateFieldContainer);
	}
}
