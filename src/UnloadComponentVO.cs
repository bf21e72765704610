using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Transport action: carries up to transport_max units of the valid load types and unloads them
	/// at the given distances.
	/// </summary>
	public class UnloadComponentVO : ActionComponentVO
	{
		public int transport_max;
		public List<int> range;
		public List<string> valid_load_types;
	}
}
