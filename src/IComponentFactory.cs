using System;

namespace RalveZa
{
	/**
	 * <summary>A service for creating component models from component VOs.</summary>
	 */
	public interface IComponentFactory
	{
		/**
		 * <summary>Creates a model of the provided component ID.</summary>
		 * <return>Will return a component model if it exists.</return>
		 */
		ComponentModel CreateComponent(String componentId); 
	}
}
