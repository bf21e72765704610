namespace RalveZa
{
	/// <summary>
	/// How far and how the unit moves.
	/// </summary>
	public class MovementComponentVO : ComponentVO
	{
		public int movement_points;
		public string movement_type;
	}
}
