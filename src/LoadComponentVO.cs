namespace RalveZa
{
	/// <summary>
	/// Lets the unit be loaded into a transport whose valid_load_types contain load_type.
	/// </summary>
	public class LoadComponentVO : ActionComponentVO
	{
		public string load_type;
	}
}
