/*
 * Answers combat matchup questions between unit types from lazily built caches. Unit models are
 * built once from componentedData through componentedUnitFactory and kept in unitModelCache. The
 * best single-attack damage for each attacker and target pair is computed through
 * combatCalculations and stored in damageMap. weakestMap stores the target class each unit hits
 * hardest. The three public static services must be assigned before the first lookup, and no
 * method here clears any cache, so first results are kept for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace RalveZa.Spark.Utils
{
    public static class SparkHacks
    {
        /// <summary>
        /// Maps an attacker id to the unitClass of the target it damages most. An attacker with no
        /// positive-damage target never gets an entry, so it is recomputed on every call.
        /// </summary>
        static private Dictionary<string, String> weakestMap = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by attacker id, then by target id. Zero results are stored too.
        /// </summary>
        static private Dictionary<string, Dictionary<string, int>> damageMap = new Dictionary<string, Dictionary<string, int>>();

        static public IUnitDataProvider componentedData;
        static public IComponentedUnitFactory componentedUnitFactory;
        static public ICombatTableDataProvider combatCalculations;

        private static Dictionary<String, UnitModel> unitModelCache;

        /// <summary>
        /// Scans every cached model as a target and keeps the first one with the strictly highest
        /// damage, so damages 5, 9, 9 pick the first 9. A null id returns null. If every damage is
        /// 0, including when the unit id is unknown, nothing is stored and null is returned.
        /// </summary>
        static public String GetWeakestUnitId(String unitId)
        {
            if (unitId == null)
            {
                return null;
            }
            
            if (!weakestMap.ContainsKey(unitId))
            {
                UnitModel unit = GetUnitModel(unitId);
                List<UnitModel> targetUnits = GetAllUnitModels();
                UnitModel weakestUnit = null;
                int highestDamage = 0;
                foreach (UnitModel targetUnit in targetUnits)
                {
                    int damage = GetHighestDamageAgainstUnit(unit, targetUnit);
                    if (damage > highestDamage)
                    {
                        highestDamage = damage;
                        weakestUnit = targetUnit;
                    }
                }
                if (weakestUnit != null)
                {
                    weakestMap[unitId] = weakestUnit.unitClass;
                }
                
            }
            string weakestUnitId;
            weakestMap.TryGetValue(unitId, out weakestUnitId);
            return weakestUnitId;
        }

        /// <summary>
        /// Returns the units with hp above 0 whose class matches the pick from GetWeakestUnitId.
        /// When there is no pick it returns an empty new list, never null.
        /// </summary>
        static public List<UnitModel> GetWeakestUnitsFromList(String unitId, List<UnitModel> units)
        {
            string targetUnitId = GetWeakestUnitId(unitId);
            if (targetUnitId != null)
            {
                // The filter compares each unit's class against targetUnitId.
                return units.Where(unit => unit.unitClass == targetUnitId && unit.hp > 0).ToList();
            }
            return new List<UnitModel>();
        }

        static public string GetWeakestOpponentByUnitId(string unitId, List<UnitModel> units)
        {
            UnitModel unitModel = GetUnitModel(unitId);
            return GetWeakestOpponentByUnitId(unitModel, units);
        }

        /// <summary>
        /// Uses the same strictly-greater scan over the caller's list, with no memo. It returns
        /// null for an empty list or when no target takes positive damage, and units with hp of 0
        /// are not skipped.
        /// </summary>
        static public string GetWeakestOpponentByUnitId(UnitModel unit, List<UnitModel> units)
        {
            string weakest = null;
            int highestDamage = 0;
            foreach (UnitModel targetUnit in units)
            {
                int damage = GetHighestDamageAgainstUnit(unit, targetUnit);
                if (damage > highestDamage)
                {
                    weakest = targetUnit.unitClass;
                    highestDamage = damage;
                }
            }
            return weakest;
        }

        /// <summary>
        /// The memo is checked before the target is resolved, so a stored pair costs no model
        /// lookup. An unknown target returns 0 without being stored.
        /// </summary>
        static public int GetHighestDamageAgainstUnit(String unitId, String targetUnitId)
        {
            if (damageMap.ContainsKey(unitId) && damageMap[unitId].ContainsKey(targetUnitId))
            {
                return damageMap[unitId][targetUnitId];
            }

            UnitModel targetUnit = GetUnitModel(targetUnitId);
            if (targetUnit == null)
            {
                return 0;
            }
            return GetHighestDamageAgainstUnit(unitId, targetUnit);
        }
        
        /// <summary>
        /// An unknown attacker resolves to null, and the model overload then returns 0.
        /// </summary>
        static public int GetHighestDamageAgainstUnit(String unitId, UnitModel targetUnit)
        {
            if (damageMap.ContainsKey(unitId) && damageMap[unitId].ContainsKey(targetUnit.id))
            {
                return damageMap[unitId][targetUnit.id];
            }

            UnitModel unit = GetUnitModel(unitId);
            return GetHighestDamageAgainstUnit(unit, targetUnit);
        }

        /// <summary>
        /// Damage is computed for each attack component and truncated to int, and the maximum is
        /// kept starting from 0, so negative results count as 0. For example, attacks worth 12.7
        /// and 8.0 store 12. The result is stored under both ids.
        /// </summary>
        static public int GetHighestDamageAgainstUnit(UnitModel unit, UnitModel targetUnit)
        {
            if (unit == null || targetUnit == null)
            {
                return 0;
            }

            if (damageMap.ContainsKey(unit.id) && damageMap[unit.id].ContainsKey(targetUnit.id))
            {
                return damageMap[unit.id][targetUnit.id];
            }

            List<AttackComponentModel> attacks = unit.GetAttackComponents();
            int highestDamage = 0;
            foreach (AttackComponentModel attack in attacks)
            {
                int damage = (int)combatCalculations.GetBaseCombatDamage(attack.attack_type, targetUnit.GetDefenseType(), attack.damage, targetUnit.armor);

                if (damage > highestDamage)
                {
                    highestDamage = damage;
                }
            }

            if (!damageMap.ContainsKey(unit.id))
            {
                damageMap[unit.id] = new Dictionary<string, int>();
            }
            damageMap[unit.id][targetUnit.id] = highestDamage;
            return highestDamage;
        }

        /// <summary>
        /// Returns a copy, so callers can add or remove items without changing the cache.
        /// </summary>
        static public List<UnitModel> GetAllUnitModels()
        {
            if (unitModelCache == null)
            {
                unitModelCache = CreateUnitCache();
            }
            return new List<UnitModel>(unitModelCache.Values);
        }

        /// <summary>
        /// Any id containing "ceo" in any letter case returns null before the cache is touched, and
        /// the damage methods treat that null as 0 damage.
        /// </summary>
        static public UnitModel GetUnitModel(String unitId)
        {
            if(unitId.ToLower().Contains("ceo"))
            {
                return null;
            }

            if (unitModelCache == null)
            {
                unitModelCache = CreateUnitCache();
            }

            // A missing id is logged and returns null rather than throwing.
            if (!unitModelCache.ContainsKey(unitId))
            {
                Logger.Error(string.Format("Could not find cached unit with ID '{0}'", unitId));
                return null;
            }
            
            return unitModelCache[unitId];
        }

        /// <summary>
        /// Records whose factory result has no unitModel are logged and left out. A repeated id
        /// keeps the last model built.
        /// </summary>
        static public Dictionary<String, UnitModel> CreateUnitCache()
        {
            Dictionary<String, UnitModel> unitCache = new Dictionary<String, UnitModel>();

            List<ComponentedUnitVO> componentedUnits = componentedData.GetListData();
            
            foreach (ComponentedUnitVO componentedUnit in componentedUnits)
            {
                UnitModel unitModel = componentedUnitFactory.CreateComponentedUnit(componentedUnit, -1).unitModel;
                if (unitModel == null)
                {
                    Logger.Warn(string.Format("Could not create '{0}' unitl.", componentedUnit.id));
                    continue;
                }
                unitCache[componentedUnit.id] = unitModel;
            }

            return unitCache;
        }

        static public String GetUnitClassFromUnitType(String unitType)
        {
            UnitModel testModel = GetUnitModel(unitType);
            return testModel.unitClass;
        }
    }
}
