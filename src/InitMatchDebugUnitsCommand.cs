/*
 * Appends a fixed set of unit states to the match state's unit list, but only when the forceUnits
 * game property is set; the set is chosen by map id, and any other map adds nothing.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class InitMatchDebugUnitsCommand : Command
	{
		public InitMatchDebugUnitsCommand()
		{
		}

		[Inject]
		public MatchStateInitParams initParams { get; set; }

		public override void Execute()
		{
			if (!GameProperties.forceUnits)
			{
				return;
			}

			// This needs initParams.matchStateVo to be set already, because the debug units are
			// appended to its existing unit list.
			List<UnitStateVO> debugUnits = CreateDebugUnits(initParams.match.map.id);
			initParams.matchStateVo.unitStates.AddRange(debugUnits);
		}

		private List<UnitStateVO> CreateDebugUnits(string mapId)
		{
			// The warning is logged on every call, including for maps that get no units.
			Logger.Warn("Debug units are enabled. Map selected: " + mapId);
			List<UnitStateVO> unitVOs = new List<UnitStateVO>();
			if (mapId == "singleplayer_small")
			{
				unitVOs.Add(new UnitStateVO() { id = "flare_military", x = 2, y = 6, uid = 2000, hp = 100 } );
				unitVOs.Add(new UnitStateVO() { id = "scout_military", x = 9, uid = 2002, hp = 20 } );
				unitVOs.Add(new UnitStateVO() { id = "ceo", x = 7, y = 4, uid = 2003, hp = 100 } );
				unitVOs.Add(new UnitStateVO() { id = "rocket_military", x = 6, y = 4, uid = 2004, hp = 100 } );
				unitVOs.Add(new UnitStateVO() {id = "grunt_military", x = 6, y = 3, uid = 3000, hp = 10, owner = 1 } );
			}
			else if (mapId == "map_all_terrain")
			{
				unitVOs.Add(new UnitStateVO() { id = "grunt_military", x = 2, y = 2, uid = 2000, hp = 100 } );
				unitVOs.Add(new UnitStateVO() { id = "grunt_military", x = 3, y = 2, uid = 3000, hp = 1, owner = 1 });
			}

			return unitVOs;
		}
	}
}
