/*
 * Holds a two-level table read from one manifest. Each attacking weapon type maps to a row keyed
 * by defending chassis type, and each cell gives a damage multiple. Lookups return 0 for missing
 * or null types, and a zero multiple is also how the table marks an impossible attack, so missing
 * entries and disallowed matchups look the same to callers.
 */
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using strange.extensions.tasks.impl;
using strange.extensions.injector.api;

namespace RalveZa
{
    public class CombatTableDataProvider : AbstractVersionedKeyedGameDataProvider<Dictionary<string, UnitCombatRelationshipVO>>, ICombatTableDataProvider
    {

        protected override string GetDataId()
        {
            return "combat-table";
        }

        protected override DataLoadMethod GetDataLoadMethod()
        {
            return DataLoadMethod.SingleManifest;
        }

        /// <summary>
        /// The data is one JSON object of rows keyed by attacking weapon type; its rows have no id of their own.
        /// </summary>
        protected override void OnDataLoaded(string data)
        {
            // Skips the list parse entirely; parsedData is just the rows, kept for GetListData.
            keyedData = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, UnitCombatRelationshipVO>>>(data);
            parsedData = keyedData.Values.ToList();
        }

        public Dictionary<string, UnitCombatRelationshipVO> GetRowForType(string attackingUnitWeaponType)
        {
            if (attackingUnitWeaponType == null)
            {
                Logger.Error("attackingUnitWeaponType cannot be null.");
                return null;
            }
            Dictionary<string, UnitCombatRelationshipVO> row;
            if (!keyedData.TryGetValue(attackingUnitWeaponType, out row))
            {
                Logger.Error("Couldn't find relationship for attack type '" + attackingUnitWeaponType + "'");
            }
            // An unknown type logs and returns null, and so does a null argument.
            return row;
        }

        /// <summary>
        /// On any failure this returns 0, whereas GetBaseCombatDamage returns -1.
        /// </summary>
        public float GetCombatRelationshipMultiple(string attackingUnitWeaponType, string defendingUnitChassisType)
        {
            if (attackingUnitWeaponType == null)
            {
                Logger.Error("attackingUnitWeaponType cannot be null.");
                return 0.0f;
            }
            if (defendingUnitChassisType == null)
            {
                Logger.Error("defendingUnitChassisType cannot be null.");
                return 0.0f;
            }

            Dictionary<string, UnitCombatRelationshipVO> row = null;
            if (!keyedData.TryGetValue(attackingUnitWeaponType, out row))
            {
                Logger.Error("Couldn't find weapon type '" + attackingUnitWeaponType + "'");
                return 0.0f;
            }


            UnitCombatRelationshipVO ucr;
            if (!row.TryGetValue(defendingUnitChassisType, out ucr))
            {
                Logger.Error("Couldn't find relationship for defense type '" + defendingUnitChassisType + "'");
                return 0.0f;
            }

            return ucr.multiple;
        }

        /// <summary>
        /// Returns -1 when either type is missing, and otherwise max(0, (attackPower - armor) *
        /// multiple). Example: power 10, armor 4 and multiple 1.5 give 9, while power 3 and armor 5
        /// give 0.
        /// </summary>
        public float GetBaseCombatDamage(
            string attackingUnitType,
            string defendingUnitType,
            int attackPower,
            int armor) 
        {
            if (!keyedData.ContainsKey(attackingUnitType))
            {
                Logger.Error("Could not find attacking relationship for unit '" + attackingUnitType + "'");
                return -1.0f;
            }

            if (!keyedData[attackingUnitType].ContainsKey(defendingUnitType))
            {
                Logger.Error("Could not find defending relationship for unit '" + defendingUnitType + "'");
                return -1.0f;
            }

            float fAttackPower = (float)attackPower;
            float fArmor = (float)armor;
            float dealtDamage = (fAttackPower - fArmor) * GetCombatRelationshipMultiple(attackingUnitType, defendingUnitType);

            if( dealtDamage < 0.0f )
            {
                dealtDamage = 0.0f;
            }

            return dealtDamage;
        }

        public bool CanWeaponTypeAttackChassisType(string attackingUnitWeaponType, string defendingUnitChassisType)
        {
            return (GetCombatRelationshipMultiple(attackingUnitWeaponType, defendingUnitChassisType) != 0f);
        }

        /// <summary>
        /// Returns true as soon as any attack component's type has a nonzero multiple against the
        /// defender's defense type; a unit with no attack components can attack nothing.
        /// </summary>
        public bool CanUnitAttackUnit(UnitModel attackingUnit, UnitModel defendingUnit, int energyPenalty = 0)
		{
            string defenseType = defendingUnit.GetDefenseType();
            foreach (AttackComponentModel am in attackingUnit.GetAttackComponents())
            {
                if (CanWeaponTypeAttackChassisType(am.attack_type, defenseType))
                {
                    return true;
                }
            }
            return false;
		}
	}
}
