/*
 * Runtime unit state, including units loaded inside it as nested states, status effects and
 * component states.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class UnitStateVO
	{
		public int uid;

		public string id;

		public string skin;

		public int x;

		public int y;

		public int owner;

		public int hp;

		public int veterancy;

		public bool isSpecialMode;

		public bool isVip;

		public List<UnitStateVO> loadedUnits;

		public List<UnitStatusEffectVO> statusEffects;

		public List<ComponentState> componentStates;

		public UnitStateVO()
		{
			// The lists start empty, so a new instance can be appended to without null checks.
			loadedUnits = new List<UnitStateVO>();
			componentStates = new List<ComponentState>();
			statusEffects = new List<UnitStatusEffectVO>();
		}
	}
}
