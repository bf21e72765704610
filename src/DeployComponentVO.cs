using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Lets a building deploy units of the listed classes within deploy_range tiles.
	/// </summary>
	public class DeployComponentVO : ComponentVO
	{
		public int deploy_range;
		public List<string> build_unit_class_ids;
	}
}
