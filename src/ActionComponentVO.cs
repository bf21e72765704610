namespace RalveZa
{
	/// <summary>
	/// A component the unit can use as an action. The name is shown on the action's cell.
	/// </summary>
	public class ActionComponentVO : ComponentVO
	{
		public string name;
	}
}
