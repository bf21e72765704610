/*
 * Runtime terrain state covering owner, capture progress, missile ammo and a building unit,
 * formatted as "[id:uid @x,y]".
 */
namespace RalveZa
{
	public class TerrainStateVO
	{
		public int uid;

		public string id;

		public int x;

		public int y;

		public int owner;

		public int captureHPCurrent;

		public int missileAmmoCurrent;

		public UnitStateVO unitBuildingState;

		public TerrainStateVO()
		{
		}

		public override string ToString ()
		{
			return "[" + id + ":" + uid + " @" + x + "," + y + "]";
		}
	}
}
