/*
 * Deployment package record holding an id, description lines, a cost and the unit locations it
 * places.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class UnitDeployVO
	{
		public string id;

		public List<string> description;

		public int cost;

		public List<UnitLocationVO> unit_locations;

		public UnitDeployVO()
		{
		}
	}
}
