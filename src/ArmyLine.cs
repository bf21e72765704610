/*
 * Keeps a mapping from unit class id to the chosen skin id, one skin per class, and converts it to
 * and from a comma-separated text form. Adding a skin with no class looks the class up in the
 * static unitData list. ArmyLineSaveManager sets unitData and uses the text form to store the army
 * line on an inventory item.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class ArmyLine
    {
        /// <summary>
        /// The key is the class id and the value is the skin id, so adding a second skin for the
        /// same class replaces the first.
        /// </summary>
        private Dictionary<string, string> unitSkinIds;

        public ArmyLine()
        {
            this.unitSkinIds = new Dictionary<string, string>();
        }

        public Dictionary<string, string> GetUnitSkinIds()
        {
            return unitSkinIds;
        }

        public void AddUnitSkinId(string unitSkinId)
        {
            // The class comes from GetUnitClassIdFromUnitSkinId, so a skin that is not found is
            // stored under the empty-string key.
            var unitClassId = GetUnitClassIdFromUnitSkinId(unitSkinId);
            unitSkinIds[unitClassId] = unitSkinId;
        }

        public void AddUnitSkinId(string unitClassId, string unitSkinId)
        {
            unitSkinIds[unitClassId] = unitSkinId;
        }

        public override string ToString()
        {
            // Writes entries as "key:value!", which is not the comma form that StringToArmyLine
            // reads.
            var unitSkinString = string.Empty;
            foreach (var pair in unitSkinIds)
            {
                unitSkinString += pair.Key + ":";
                unitSkinString += pair.Value + "!";
            }

            return unitSkinString;
        }

        public string GenerateSerializedArmyLineString()
        {
            string armyLine = string.Empty;

            // Each entry ends with a comma, in dictionary enumeration order. For example,
            // {GRUNT→grunt_military, TANK→tank_military} becomes
            // "GRUNT:grunt_military,TANK:tank_military,".
            foreach (var pair in unitSkinIds)
            {
                armyLine += pair.Key + ":" + pair.Value + ",";
            }
            return armyLine;
        }

        public static ArmyLine StringToArmyLine(string armyString)
        {
            ArmyLine armyLine = new ArmyLine();

            string[] unitComponents = armyString.Split(',');
            // The trailing comma makes even a single entry split into two parts, for example
            // "A:b," gives ["A:b", ""]. A string with no comma yields an empty ArmyLine.
            if (unitComponents.Length > 1)
            {
                for (int i = 0; i < unitComponents.Length; i++)
                {
                    string[] unitAndSkin = unitComponents[i].Split(':');
                    // Empty trailing parts and parts without exactly one colon are skipped.
                    if (unitAndSkin.Length == 2)
                    {
                        armyLine.AddUnitSkinId(unitAndSkin[0], unitAndSkin[1]);
                    }
                }
            }

            return armyLine;
        }

        public bool ContainsUnit(string unitId)
        {
            return unitSkinIds.ContainsValue(unitId);
        }

        public string UnitForClass(string unitClass)
        {
            if (unitSkinIds.ContainsKey(unitClass))
            {
                return unitSkinIds[unitClass];
            }
            return string.Empty;
        }

        public bool ContainsUnitSkinId(string unitSkinId)
        {
            return unitSkinIds.ContainsValue(unitSkinId);
        }

        public bool ContainsUnitClassId(string unitClassId)
        {
            return unitSkinIds.ContainsKey(unitClassId);
        }

        public bool GetUnitSkinIdForUnitClassId(string unitClassId, out string unitSkinId)
        {
            return unitSkinIds.TryGetValue(unitClassId, out unitSkinId);
        }

        public static IUnitDataProvider unitData;

        /// <summary>
        /// Scans the whole unit list and returns the class of the first unit whose visual_ids
        /// contains the skin. It logs an error and returns an empty string if none matches.
        /// unitData must be assigned first.
        /// </summary>
        public static string GetUnitClassIdFromUnitSkinId(string unitSkinId)
        {
            var unitDataList = unitData.GetListData();
            foreach (var unit in unitDataList)
            {
                if (unit.visual_ids != null && unit.visual_ids.ContainsKey(unitSkinId))
                {
                    return unit.unit_class;
                }
            }

            Logger.Error("No class found for skinId: " + unitSkinId);
            return string.Empty;
        }
    }
}
