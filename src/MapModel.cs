/*
 * Builds a runtime map from its data record, localizing the name through Localization.Get and
 * creating a grid sized from vo.size.
 */
namespace RalveZa
{
	public class MapModel
	{
		public MapVO vo { get; private set; }

		public string id { get; private set; }

		public string name { get; private set; }

		public int width { get; private set; }

		public int height { get; private set; }

		public GridModel grid { get; private set; }

		public MapModel(MapVO vo)
		{
			this.vo = vo;
			this.id = vo.id;
			this.name = global::Localization.Get(vo.name);
			this.width = vo.size.x;
			this.height = vo.size.y;

			// The grid starts with no tiles.
			this.grid = new GridModel(this.width, this.height);
		}
	}
}
