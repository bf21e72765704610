namespace RalveZa
{
	/// <summary>
	/// One cell of the movement cost table: what it costs a movement group to enter a terrain.
	/// -1 means the terrain is blocked for that group.
	/// </summary>
	public class UnitGroupMovementCostVO
	{
		public string unitGroup;
		public int movementCost;
	}
}
