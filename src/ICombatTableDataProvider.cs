/*
 * Declares a versioned provider of combat relationship tables keyed first by attacking weapon type
 * and then by defending chassis type, with queries for damage multiples, base damage and whether
 * an attack is allowed.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
	public interface ICombatTableDataProvider : IVersionedKeyedGameDataProvider<Dictionary<String, UnitCombatRelationshipVO>>
	{
		float GetCombatRelationshipMultiple(String attackingUnitWeaponType, String defendingUnitChassisType);
		float GetBaseCombatDamage(String attackingUnitType, String defendingUnitType, int attackPower, int armor);
		Dictionary<String, UnitCombatRelationshipVO> GetRowForType(String attackingUnitWeaponType);

		bool CanWeaponTypeAttackChassisType(String attackingUnitWeaponType, String defendingUnitChassisType);
		/// <summary>
		/// The energyPenalty argument is optional and defaults to 0.
		/// </summary>
		bool CanUnitAttackUnit(UnitModel attackingUnit, UnitModel defendingUnit, int energyPenalty = 0);
	}
}
