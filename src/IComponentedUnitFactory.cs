using System;

namespace RalveZa
{
	/**
	 * <summary>Factory functions for ComponentedUnitModels.</summary>
	 */
	public interface IComponentedUnitFactory
	{
		/**
		 * <summary>Creates a unitModel of the requested turbo DB ID.</summary>
		 * <return>Will return a unit model if it exists.</return>
		 */
		ComponentedUnitModel CreateComponentedUnit(String unitId, int modelUid = -1);
		
		/**
		 * <summary>Creates a unitModel of the VO instance provided.</summary>
		 * <return>Will return a unit model if it exists.</return>
		 */
		ComponentedUnitModel CreateComponentedUnit(ComponentedUnitVO componentedUnitVO, int componentedUnitId = -1);
	}
}
