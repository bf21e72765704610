namespace RalveZa
{
	/// <summary>
	/// Building properties: defense bonus and what the building can hide or load.
	/// </summary>
	public class BuildingComponentVO : ComponentVO
	{
		public int defense;
		public bool can_hide;
		public bool can_load_sea;
	}
}
