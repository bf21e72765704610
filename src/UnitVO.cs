using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// The base stats of one unit, combined by ComponentedUnitModel from its components; a new
	/// UnitModel is built from it.
	/// </summary>
	public class UnitVO
	{
		public int uid;
		public string id;
		public string name;
		public string unit_class;
		public string chassis_type;
		public List<TerrainModifierVO> vision_terrain;
		public int move_points;
		public string movement_type;
		public int point_value;
		public string dropped_loot_id;
		public int deploy_cost;
		public int hp_max;
		public int armor;
	}
}
