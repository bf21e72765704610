/*
 * Builds a player's match settings from its VO, parsing each army line string in order through
 * ArmyLine.StringToArmyLine, and shares the VO's unit-class dictionary rather than copying it.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class PlayerMatchSettingsModel
    {
        public PlayerMatchSettingsModel(PlayerMatchSettingsVO vo)
        {
            armyLines = new List<ArmyLine>();
            foreach(string str in vo.armyLines)
            {
                armyLines.Add(ArmyLine.StringToArmyLine(str));
            }

            unitClassIdToUnitDataRefs = vo.unitClassIdToUnitDataRefs;

        }

        public List<ArmyLine> armyLines { get; private set; }
        public Dictionary<string, string> unitClassIdToUnitDataRefs { get; private set; }
    }
}
