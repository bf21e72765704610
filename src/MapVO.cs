/*
 * Map data as loaded: name, description, default settings id, size and terrain locations,
 * identified by id.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class MapVO : IIdentifiable
	{
		public string name;
		public string description;
		public string default_settings_id;
		public Point2 size;
		public List<TerrainLocationVO> terrain_locations;

		public MapVO ()
		{
		}

		#region IIdentifiable implementation

		public string id { get; set; }

		#endregion
	}
}
