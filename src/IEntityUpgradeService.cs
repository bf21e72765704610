using System;
using System.Collections.Generic;

namespace RalveZa
{
	/** <summary>Interface for the UnitUpgradeService.</summary> */
	public interface IEntityUpgradeService
	{
		/**
		 * <summary>Initializes the entity upgrade service.</summary>
		 */
		void Init();

		/** <summary>Reverts all data back to the latest upgrade level.</summary> */
		void RefreshToLatestUpgrades();

		/**
		 * <summary>Gets the highest upgrade unit VO for a specific unit class.</summary>
		 * <return>The unit which was found.</return>
		 */
		 ComponentedUnitVO GetCurrentUpgradeLevelUnitVOForClass(string unitClass);

		/**
		 * <summary>Gets the unit VO for the next upgrade for the provided unit.</summary>
		 * <return>The upgraded unit which was found.</return>
		 */
		ComponentedUnitVO GetNextUpgrade(ComponentedUnitVO unit);
		
		/**
		 * <summary>Gets the unit VO for the previous upgrade for the provided unit.</summary>
		 * <return>The unit which was found.</return>
		 */
		ComponentedUnitVO GetPrevUpgrade(ComponentedUnitVO unit);
		
		/**
		 * <summary>Gets the unit VOs for all highest upgrade unit classes.</summary>
		 * <return>An list of upgraded unit templates.</return>
		 */
		List<String> GetAllCurrentUpgradeLevelUnitData();
		
		/**
		 * <summary>Gets the corp level required to buy the unit.</summary>
		 */
		int GetCorpLevelRequired(ComponentedUnitVO unit);

		/**
		 * <summary>Gets the amount of local building XP required to upgrade to the next tier.</summary>
		 */
		int GetLocalBuildingXpRequired(ComponentedUnitVO building);
		
		/**
		 * <summary>Gets the total building XP required to upgrade to the next tier.</summary>
		 */
		int GetTotalBuildingXpRequired(ComponentedUnitVO building);

		/**
		 * <summary>Gets the total building XP required to upgrade to the next tier.</summary>
		 * <param name="numCollected">The output number of XP we currently have.  Includes recycleable XP.</param>
		 * <param name="numRequired">The output number of XP required to upgrade this building.</param>
		 */
		void GetBuildingXPProgress(ComponentedUnitVO building, out int numCollected, out int numRequired);
		
		/**
		 * <summary>Requests that a unit be upgraded from one level to the next as defined
		 * 		by its definition.</summary>
		 */
		void RequestUpgrade(UpgradeEntryData upgradeEntryData, UpgradeResponseHandler onUpgradeResponseHandler);
	}
}
